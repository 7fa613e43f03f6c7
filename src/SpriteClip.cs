using UnityEngine;
using System.Collections.Generic;

//Defines the animations data as used by the Spriter Component
public class SpriteClip {
	public Texture2D texture; //The Texture Atlas where the Sprites are stored
	public string animName; //A descriptive string for this animation
	public KeyValuePair<int, int>[] Steps; //An array of KeyValuePairs that describe which Spritesheet cell to use (Key) and for howlong it should be used (Value)
	public int TotalFrames; //To gather how long this animation takes to finish without counting through all the Steps' values
	public int LoopTimes; //How many times does this Animation loop?
	public float Length; //How long this animation lasts in SECONDS, as in, TotalFrames / FPS = Seconds!
	public int Width; //The width of this animation's texture

	private int Rows; //How many rows there are in this animation's Spritesheet
	private int Columns; //How many columns there are in this animation's Spritesheet. Together with the number of Rows we are able to obtain the size in UVs for each frame!

	public int Offset; //This specifies where in the frame count the animation starts, leave it at 0 if it starts at the beginning.
	public bool Random; //True if animation is randomized, otherwise false.

	//Constructor method for this Sprite Clip
	public SpriteClip(Texture2D tex, string name, int startframe, int rows, int columns, int numloops, int totalFrames, int fps, KeyValuePair<int, int>[] stepArray) {
		texture = tex;
		animName = name;
		LoopTimes = numloops;
		Rows = rows;
		Columns = columns;
		// tex must not be null, since its width is read here.
		Width = tex.width;
		Offset = startframe; //If this animation doesn't start at 0, the frames before it need to be taken into account while stepping through the steps.
		Steps = stepArray;
		TotalFrames = totalFrames;
		// With 30 total frames at 15 fps, Length is 2 seconds. An fps of 0 gives an infinite
		// Length rather than an exception.
		Length = (float)TotalFrames / fps;
		Random = false;
	}

	//Returns the size (Key) and the bottom left offset (Value) in UVs of the Spritesheet cell to use for the given frame
	public KeyValuePair<Vector2, Vector2> SetFrame(int currentframe) {
		// currentframe is not wrapped here, so looping has to be handled by whoever passes the
		// frame in.
		int frameSum = Offset; //To take into account that we're looking for a frame after the Offset takes place
		int cellToUse = 0;

		//This loops through the Steps to verify at what point in the animation we are at, currentframe is the frame the Spriter script is currently in.
		for (int i = 0; i < Steps.Length; i++) {
			frameSum += Steps[i].Value; //To calculate when the step finishes. All steps values need to be summed to verify when they all take place
			// The steps are treated as back to back from Offset. With Offset 0 and step values 3
			// and 2, frames 0-2 use the first cell and frames 3-4 use the second.
			if (currentframe < frameSum) { //Which means the current frame is inside this current step
				cellToUse = Steps[i].Key; //We obtain the cell we need to use to render this frame
				break; //Since we got the value we are looking for, no need to go any further in the loop
			}
		}

		//Below we will continue calculating the UV data needed to set this animation's frames
		Vector2 size = new Vector2(1.0f / Columns, 1.0f / Rows); //How big a cell is in the atlas, in UVs
		
		// Cells are numbered row by row from the top left: with 4 columns, cell 6 is column 2 of
		// row 1, so the offset is (0.5, 1 - 2*size.y).
		int cellX = (cellToUse % Columns); //The column of the cell to use
		int cellY = cellToUse / Columns; //The row of the cell to use
		Vector2 offset = new Vector2(cellX * size.x, 1.0f - size.y - cellY * size.y); //The bottom left uv of the sprite. Y is counted from the top of the texture, so it is flipped here
		
		//In the end we just return a KeyValuePair of Vectors: the cell size and the cell offset
		return new KeyValuePair<Vector2, Vector2>(size, offset);
	}

	//Recalculates the Length of this animation for a different FPS
	public void SetFPS(int fps) {
		Length = (float)TotalFrames / fps;
	}
}
