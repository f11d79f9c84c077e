/*
 * Holds camera and line-renderer helpers for laying out the game grid. One converts a length in
 * screen pixels to world units. The other places a single grid line using the block width and the
 * row and column counts read from GameController.instance. The grid corner is kept in a static
 * field between calls, so every line is placed against the corner from the most recent index-0
 * call.
 */
using UnityEngine;

public static class Extensions {
	static Vector3 corner;
	public static float ScreenToWorldDistance(this Camera cam,float screenWidth)
	{
		// Scales the world-space span of the camera's full pixelWidth by screenWidth/pixelWidth;
		// that span is measured between two screen points one unit past the near plane. For
		// example, a span of 10 world units at a 1080-pixel width maps 108 pixels to 1 unit. For a
		// perspective camera the result holds only at that depth.
		return
		    screenWidth/cam.pixelWidth*
		    (cam.ScreenToWorldPoint(new Vector3(0,cam.pixelWidth,cam.nearClipPlane+1))-cam.ScreenToWorldPoint(new Vector3(0,0,cam.nearClipPlane+1))).magnitude;
	}
	/// <summary>
	/// Index 0 must come first: it computes the grid's top-left corner and stores it; later indices
	/// ignore the passed firstBlockPosition.
	/// </summary>
	public static LineRenderer initialize(this LineRenderer lr,bool isRow,int index,Vector3 firstBlockPosition,Material mat)
	{
        // With firstBlockPosition (0,0,0) and block width 1 the corner is (-0.5, 0.5, 0).
        corner = index == 0 ? firstBlockPosition - new Vector3(GameController.instance.blockWidthWorldSpace / 2, -GameController.instance.blockWidthWorldSpace / 2, 0) : corner;
		// Rows run horizontally across columns*width at height corner.y - index*width; with width
		// 1, 3 columns and corner (-0.5,0.5,0), index 2 spans (-0.5,-1.5) to (2.5,-1.5).
		if(isRow)
		{
            lr.SetPosition(0, corner + new Vector3(0, -index * GameController.instance.blockWidthWorldSpace, 0));
            lr.SetPosition(1, corner + new Vector3(GameController.instance.columns * GameController.instance.blockWidthWorldSpace, -index * GameController.instance.blockWidthWorldSpace, 0));
            // Line thickness is fixed at 0.05 world units whatever the block width is.
            lr.SetWidth(0.05f, 0.05f);
            lr.sharedMaterial = mat;
		}
		else
		{
            // Columns run vertically from the corner's top edge, down rows*width, at x = corner.x
            // + index*width.
            lr.SetPosition(0, corner + new Vector3(index * GameController.instance.blockWidthWorldSpace, 0, 0));
			lr.SetPosition(1,corner+new Vector3(index*GameController.instance.blockWidthWorldSpace,-GameController.instance.rows*GameController.instance.blockWidthWorldSpace,0));
            lr.SetWidth(0.05f, 0.05f);
            lr.sharedMaterial = mat;
		}
		return lr;
	}
}
