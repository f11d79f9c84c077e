using UnityEngine;

public class Grid {
    /**
     * This is used to generate blocks to pass to the Grid controller,
     * along with the other required info 
     *  */
    public Block[,] getBlocks(byte rows, byte columns, Camera cam, 
		out float blockWidthScreenSpace, 
		out float blockWidthWorldSpace,
		out float looseDistance,
		Material lineMaterial ) {
        //Calculate Block Data
        looseDistance = (cam.pixelWidth / 10f);
        blockWidthScreenSpace = (cam.pixelWidth - (2 * looseDistance)) / columns;
        //convert to world space
        blockWidthWorldSpace = cam.ScreenToWorldDistance(blockWidthScreenSpace);
        Block[,] blocks = new Block[rows,columns];
        for(int row=0;row<rows;row++ ){
            for(int cols=0;cols<columns;cols++ ){
                GameObject blockObj = new GameObject("Block",typeof(Block));
                Block block = blockObj.GetComponent<Block>();
                blocks[row,cols] = block.initialize(row,cols);
            }
        }
        //now we need to create the borders
        //create rows
        for(int row=0;row<=rows;row++){
            GameObject lineObj = new GameObject("Line", typeof(LineRenderer));
            LineRenderer lRenderer = lineObj.GetComponent<LineRenderer>();
            lRenderer.initialize(true, row, blocks[0, 0].transform.position, lineMaterial) ;
        }

        //create columns
        for (int col = 0; col <= columns; col++) {
            GameObject lineObj = new GameObject("Line", typeof(LineRenderer));
            LineRenderer lRenderer = lineObj.GetComponent<LineRenderer>();
            lRenderer.initialize(false, col, blocks[0, 0].transform.position, lineMaterial);
        }



        return blocks;
    }
}
