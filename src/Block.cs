using UnityEngine;
using System;

/// <summary>
/// A cell's owner is known only by its material colour: it belongs to whichever player's material
/// colour it matches, so players need distinct colours.
/// </summary>
public class Block : MonoBehaviour
{
	//Composition
	public Player player;               //Player who played in this cell
	public Position coordinates;        //Cell coordinate
	public BlockType type;              //Cell type
	private Material mat;               //Cell's material
	private GameObject child;           //Visual component
	private GameObject[] spheres;       //Visual component's children: Spheres

	//Aggregation
	private Sphere[] burstSpheres;      //Spheres that will be shot in case of chain reaction

	//State Data
	public byte count;                  //Hold the state of the cell clicked or not- no of times clicked
	
	//Delegate variables
	private Action shootSpheres;
	private Action updateSpheres;

	#region Constructor
	/// <summary>
	/// Builds the cell at row r, column c. GameController.instance and the block sizes must already
	/// be set, since this reads them.
	/// </summary>
	public Block initialize(int r, int c)
	{
		//Add a box collider for mouse entry check
		this.gameObject.AddComponent<BoxCollider2D>().size=new Vector2(GameController.instance.blockWidthWorldSpace, GameController.instance.blockWidthWorldSpace);

		//Set it as a trigger
		this.gameObject.GetComponent<BoxCollider2D>().isTrigger=true;

		//NOTE: The z value is greater than the near camera clip plane so as to make it visible for rendering
		//Set its transform accordingly, using Camera.ScreenToWorldPoint to convert the point to world space
		this.transform.position=Camera.main.ScreenToWorldPoint(new Vector3(GameController.instance.looseDistance + c*GameController.instance.blockWidthScreenSpace + GameController.instance.blockWidthScreenSpace/2, GameController.instance.looseDistance + (GameController.instance.rows - r - 1)*GameController.instance.blockWidthScreenSpace + GameController.instance.blockWidthScreenSpace/2, Camera.main.nearClipPlane + 1));

		// The type value doubles as capacity. A cell holds up to (byte)type orbs, and the next orb
		// bursts it into (byte)type + 1 spheres, one per neighbour: 2 for corners, 3 for edges, 4
		// otherwise.
		if (r==0 && c==0 || r==0 && c==GameController.instance.columns - 1
		    || r==GameController.instance.rows - 1 && c==0 
		    || r==GameController.instance.rows - 1 && c ==GameController.instance.columns - 1)
		{
			type=BlockType.Corner;
			
			// These lambdas read count, spheres and coordinates only when they run, so building
			// them before those fields are set below is fine.
			updateSpheres=() => 
			{
				switch (count)
				{
					case 0:foreach (GameObject go in spheres)
							{
								go.SetActive(false);
							}
							child.SetActive(false);
					break;
					case 1:child.SetActive(true);
							spheres[0].transform.localPosition=new Vector3(0.1f, 0, 0);
					break;
				}
			};
			
			// Row 0 is drawn at the top, because screen y uses rows - r - 1. Adding Position.up
			// therefore moves one row down the screen and pairs with Vector3.down. Each sphere
			// carries the cell it will land in.
			shootSpheres=() => 
			{
				getSpheres();
				
				if (coordinates.r==0)
				{
					if (coordinates.c==0)
					{
						burstSpheres[0].Direction=Vector3.right;
						burstSpheres[0].coordinates=coordinates + Position.right;
						
						burstSpheres[1].Direction=Vector3.down;
						burstSpheres[1].coordinates=coordinates + Position.up;
					}
					
					else
					{
						burstSpheres[0].Direction=Vector3.left;
						burstSpheres[0].coordinates=coordinates - Position.right;
						
						burstSpheres[1].Direction=Vector3.down;
						burstSpheres[1].coordinates=coordinates + Position.up;
					}
				}
				
				else
				{
					if (coordinates.c==0)
					{
						burstSpheres[0].Direction=Vector3.up;
						burstSpheres[0].coordinates=coordinates - Position.up;
						
						burstSpheres[1].Direction=Vector3.right;
						burstSpheres[1].coordinates=coordinates + Position.right;
					}
					
					else
					{
						burstSpheres[0].Direction=Vector3.up;
						burstSpheres[0].coordinates=coordinates - Position.up;
						
						burstSpheres[1].Direction=Vector3.left;
						burstSpheres[1].coordinates=coordinates - Position.right;
					}
				}
			};
		}
		
		else if (c==0 || c==GameController.instance.columns - 1 || r==0 || r==GameController.instance.rows - 1)
		{
			type=BlockType.Edge;
			
			updateSpheres=() => 
			{
				switch (count)
				{
					case 0:foreach (GameObject go in spheres)
							{
								go.SetActive(false);
							}
							child.SetActive(false);
					break;
					case 1:child.SetActive(true);
							spheres[0].transform.localPosition=new Vector3(0.05f, 0, 0);
					break;
					case 2:child.SetActive(true);
							spheres[0].transform.localPosition=new Vector3(-0.1f, 0, 0);
							spheres[1].transform.localPosition=new Vector3(0.1f, 0, 0);
					break;
				}
			};
			
			shootSpheres=() => 
			{
				getSpheres();
				
				if (coordinates.r==0)
				{
					burstSpheres[0].Direction=Vector3.right;
					burstSpheres[0].coordinates=coordinates + Position.right;
					
					burstSpheres[1].Direction=Vector3.left;
					burstSpheres[1].coordinates=coordinates - Position.right;
					
					burstSpheres[2].Direction=Vector3.down;
					burstSpheres[2].coordinates=coordinates + Position.up;
				}
				
				else if (coordinates.r==GameController.instance.rows - 1)
				{
					burstSpheres[0].Direction=Vector3.right;
					burstSpheres[0].coordinates=coordinates + Position.right;
					
					burstSpheres[1].Direction=Vector3.left;
					burstSpheres[1].coordinates=coordinates - Position.right;
					
					burstSpheres[2].Direction=Vector3.up;
					burstSpheres[2].coordinates=coordinates - Position.up;
				}
				
				else if (coordinates.c==0)
				{
					burstSpheres[0].Direction=Vector3.right;
					burstSpheres[0].coordinates=coordinates + Position.right;
					
					burstSpheres[1].Direction=Vector3.up;
					burstSpheres[1].coordinates=coordinates - Position.up;
					
					burstSpheres[2].Direction=Vector3.down;
					burstSpheres[2].coordinates=coordinates + Position.up;
				}
				
				else
				{
					burstSpheres[0].Direction=Vector3.up;
					burstSpheres[0].coordinates=coordinates - Position.up;
					
					burstSpheres[1].Direction=Vector3.left;
					burstSpheres[1].coordinates=coordinates - Position.right;
					
					burstSpheres[2].Direction=Vector3.down;
					burstSpheres[2].coordinates=coordinates + Position.up;
				}
			};
		}
		
		else
		{
			type=BlockType.Normal;
			
			updateSpheres= () => 
			{
				switch (count)
				{
					case 0:foreach (GameObject go in spheres)
							{
								go.SetActive(false);
							}
							child.SetActive(false);
					break;
					case 1: child.SetActive(true);
							spheres[0].transform.localPosition=Vector3.zero;
					break;
					case 2: child.SetActive(true);
							spheres[0].transform.localPosition=new Vector3(-0.05f, 0, 0);
							spheres[1].transform.localPosition=new Vector3(0.05f, 0, 0);
					break;
					case 3: child.SetActive(true);
							// Three orbs sit on a circle of radius 0.1 at 120 degree steps: cos
							// 120 × 0.1 = -0.05 and sin 120 × 0.1 ≈ 0.0866.
							spheres[0].transform.localPosition=new Vector3(0.1f, 0, 0);
							spheres[1].transform.localPosition=new Vector3(-0.05f, 0.086602f, 0);
							spheres[2].transform.localPosition=new Vector3(-0.05f, -0.086602f, 0);
					break;
				}
			};
			
			shootSpheres=() =>
			{
				getSpheres();
				
				burstSpheres[0].Direction=Vector3.right;
				burstSpheres[0].coordinates=coordinates + Position.right;
				
				burstSpheres[1].Direction=Vector3.left;
				burstSpheres[1].coordinates=coordinates - Position.right;
				
				burstSpheres[2].Direction=Vector3.down;
				burstSpheres[2].coordinates=coordinates + Position.up;
				
				burstSpheres[3].Direction=Vector3.up;
				burstSpheres[3].coordinates=coordinates - Position.up;
			};
		}
		
		//Set it's material
		mat=new Material(Shader.Find("Diffuse"));
		
		//Set the visual component
		child=new GameObject("Visual Component", new Type[] {typeof (VisualComponent)}).GetComponent<VisualComponent>().initialize((byte)type, out spheres, mat);
		child.transform.parent=this.transform;
		child.transform.localPosition=Vector3.zero;
		child.SetActive(false);

		//Defaults as flags
		coordinates=new Position((byte)r, (byte)c);
		// One slot for each sphere shot in a burst: 2 for a corner, 3 for an edge, 4 otherwise.
		burstSpheres=new Sphere[(byte)type + 1];
		count=0;

		return this;
	}
	#endregion

	#region Properties
	public Color color         //Block's Material's Color
	{
		get 
		{
			return mat.color;
		}

		set 
		{
			mat.color=value;
		}
	}
	#endregion

	#region Private_Methods

	/// <summary>
	/// Adds one orb in the active player's colour. With capture true the ownership test is skipped
	/// and the cell is captured whatever its colour. With capture false only an empty cell or one
	/// already in the active player's colour is accepted. Returns whether the move was taken.
	/// </summary>
	public bool play(bool capture)
	{
		if (capture) 
		{
			mat.color=GameController.instance.activePlayer.mat.color;

			if (count < (byte)this.type)
			{
				// Example: a normal cell (type 3) with count 2 shows a third orb here. With count
				// 3, the next play bursts instead.
				spheres[count++].SetActive(true);
			}
			
			else	//Chain Reaction
			{
				//Fire the balls
				shootSpheres();
			}
			
			// Also runs after a burst, when count is already 0, so the orb visuals are hidden.
			updateSpheres();
			return true;
		}
			
		else 
		{
			//Check if the cell belongs to him
			if (count==0 || (count > 0 && this.mat.color==GameController.instance.activePlayer.mat.color))
			{
				mat.color=GameController.instance.activePlayer.mat.color;
			
				if (count < (byte)this.type)
				{
					spheres[count++].SetActive(true);
				}
			
				else	//Chain Reaction
				{
					//Fire the balls
					shootSpheres();
				}
			
				updateSpheres();
                return true;
			}

            return false;
		}
	}

	//The method raycasts down the cell's z-axis to detect mouseclick on this gameobject.
	void OnMouseUpAsButton()
	{
		// Clicks are ignored while a move is still resolving, after game over and during the
		// computer's turn. A rejected click leaves hasPlayed false, so the same player moves
		// again.
		if (GameController.instance.hasPlayed == false && GameController.instance.isGameOver == false && GameController.instance.AIMove==false)
				{
					GameController.instance.hasPlayed = this.play(false);
				}
	}

	/// <summary>
	/// Computer move. It skips the click guards and relies on think choosing a playable cell.
	/// </summary>
	public void AIMove()
	{
		GameController.instance.hasPlayed = this.play(false);
	}

	/// <summary>
	/// Takes type + 1 spheres from the pool and places them on this cell in its colour. Setting a
	/// sharedMaterial colour affects every renderer using that material. Resetting count to 0
	/// empties the cell once it bursts.
	/// </summary>
	private void getSpheres()
	{
		for (byte i=0; i <= (byte)type; i++)
		{
			burstSpheres[i]=GameController.instance.pool.getNext.GetComponent<Sphere>();
			burstSpheres[i].gameObject.SetActive(true);

			//Directional stuff
			burstSpheres[i].transform.position=this.transform.position;
			burstSpheres[i].renderer.sharedMaterial.color=this.mat.color;
		}

		count=0;
	}

	/// <summary>
	/// Redraws the orbs from a count and colour that GameController.Undo has already restored, so
	/// count must be set before calling this.
	/// </summary>
	public void UndoUpdate()
	{
		//Reset the spheres array, to initial state
		foreach (GameObject go in spheres)
		{
			go.SetActive(false);
		}

		for (int i=0; i < count; i++)
		{
			this.spheres[i].SetActive(true);
		}

		updateSpheres();
	}
    #endregion
}
