/*
 * Serializable groups of rigidbody, basic joint limit and advanced limit settings, bundled by
 * RopeJointSettings so they appear as nested editable sections. The field initialisers are the
 * values a fresh instance starts with.
 */
using System;
using UnityEngine;

[Serializable]
public class RigidbodySettings
{
	public bool isKinematic;
	public RigidbodyInterpolation interpolation;
	public float mass = 0.5f;
	public float drag = 0.2f;
	public float angularDrag = 0.02f;
	public bool useGravity = true;
	/// <summary>
	/// Defaults to Continuous collision detection rather than Unity's cheaper Discrete mode.
	/// </summary>
	public CollisionDetectionMode collisionMode = CollisionDetectionMode.Continuous;
}

[Serializable]
public class BasicJointSettings
{
	/// <summary>
	/// The twist range defaults to a symmetric -40 to 40, and each swing limit defaults to 120.
	/// </summary>
	public float lowTwistLimit = -40f;
	public float highTwistLimit = 40f;
	public float swing1Limit = 120f;
	public float swing2Limit = 120f;
}

[Serializable]
public class AdvancedJointSettings
{
	// Low Twist Limit
	public float lowTwistBounce;
	public float lowTwistSpring;
	public float lowTwistDamper;
	
	// High Twist Limit
	public float highTwistBounce;
	public float highTwistSpring;
	public float highTwistDamper;
	
	// Swing 1 Limit
	public float swing1Bounce;
	public float swing1Spring;
	public float swing1Damper;
	
	// Swing 2 Limit
	public float swing2Bounce;
	public float swing2Spring;
	public float swing2Damper;
	
	/// <summary>
	/// Infinity as the default means no break threshold unless a value is set.
	/// </summary>
	public float swingBreakForce = Mathf.Infinity;
	public float twistBreakForce = Mathf.Infinity;
}

[Serializable]
public class RopeJointSettings
{
	/// <summary>
	/// Initialised inline, so a new instance never holds null sub-settings.
	/// </summary>
	public RigidbodySettings rigidbodySettings = new RigidbodySettings();
	public BasicJointSettings basicJointSettings = new BasicJointSettings();
	public AdvancedJointSettings advancedJointSettings = new AdvancedJointSettings();
}
