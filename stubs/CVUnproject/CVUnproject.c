/* Stand-in for the native AR plug-in CVUnproject: no camera and no marker tracking. Only the
   function the scripts call is here. */

typedef struct {
	int boardId;
	float offsetTopLeftX, offsetTopLeftY;
	float side1X, side1Y;
	float side2X, side2Y;
} ColouringAreaInfo;

/* -1 when the area names no board (nothing copied), else 0. */
int ArucoWrapper_CopyColouringAreaTexture(ColouringAreaInfo *info, int tpageID, int width, int height,
	int enhanceColour, float enhanceColourScale)
{
	return info->boardId < 0 ? -1 : 0;
}
