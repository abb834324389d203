using System.Runtime.InteropServices;

public class MarshalledAruco
{
	/// <summary>
	/// Passed by ref to the native plugin, so the field order must match its struct.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ColouringAreaInfo {
		public int boardId;
		public float offsetTopLeftX;
		public float offsetTopLeftY;
		public float side1X;
		public float side1Y;
		public float side2X;
		public float side2Y;
	}
}
