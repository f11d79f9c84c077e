/*
 * Sets up a match on Awake, choosing from the loaded scene's name between one human against a
 * computer player and a multiplayer game. It builds the players and the grid of blocks, then
 * stores a per-mode turn-advance delegate in update, which Update runs every frame. A turn
 * advances only after a Block has set hasPlayed and the sphere pool's count is back to zero. Each
 * advance pushes a board snapshot onto Records, and Undo restores an older snapshot at the cost of
 * one rewind_item. In single-player, the think coroutine chooses the computer's cell over several
 * frames.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Soomla.Store;
using ChartboostSDK;
using System.Collections;

public class GameController : MonoBehaviour
{

    #region Statics
    /// <summary>
    /// Block.initialize reads grid sizes and spacing through this, and Block.play reads the active
    /// player's colour through it, so it must be set before any block is created.
    /// </summary>
    public static GameController instance=null;

    //No. of rows
    public byte rows;

    //No. of columns
    public byte columns;

    public UnityEngine.UI.Text txtName;
	public UnityEngine.UI.Text txtUndo;
    /// <summary>
    /// These three values are written by Grid.getBlocks in Awake; Block.initialize uses them to
    /// place each cell and size its collider.
    /// </summary>
    public float blockWidthScreenSpace;
    public float blockWidthWorldSpace;

    public const float SPHERESCALE=0.25f;
    public float looseDistance;
    public Material lineMat;
    #endregion

    #region Composition
    //The blocks on the screen
    public Block[,] blocks;

    //List of players
    public List<Player> players;

    //The player with the current move
    public Player activePlayer;
    
    public Material[] mats;
    #endregion

    #region State_Data
    //Total no. of players in this game
    public byte noOfPlayers;
    
    //Move count
    private int moveCount=0;
    
    #endregion

    //The index of the player with the current move\
    //Since maintaining sides is a pain, playerIndex holds the index of current
    //player in the Players list
    private byte index = 0;
    public ObjectPool pool;
    private WaitForSeconds delay;
	/// <summary>
	/// Seconds between the forced collections in garbageCollection.
	/// </summary>
	private const float delayTime = 30f;

	public bool hasPlayed;
	public bool isGameOver;
	public bool isSinglePlayer;
	public bool AIMove;
    
    /// <summary>
    /// Holds the per-mode turn logic assigned in Awake; Update calls it every frame.
    /// </summary>
    private event Action update;
    
    /// <summary>
    /// Snapshots with the newest at index 0; RecordActions caps the list at 60.
    /// </summary>
    private List<Record> Records = new List<Record>(10);

    #region Private_Methods
    
    // Use this for initialization

	void Awake()
	{
		// This must come before getBlocks at the end of Awake, since the blocks read their layout
		// through instance.
		instance = this;

		Camera.main.backgroundColor = Color.black;
		
		Light l = this.gameObject.AddComponent<Light>();
		l.type = LightType.Directional;
		
		Shader shader = Shader.Find("Diffuse");
		
		if (Application.loadedLevelName=="Single Player")
		{
			noOfPlayers=2;
			players=new List<Player>(noOfPlayers);
			
			players.Add(new Player("Human" , new Material(shader)));
			players.Add(new Player("Android" , new Material(shader)));
			
			//Defaults
			activePlayer=players[0];
			
			//Get the data from the persistent data
			players[1].mat.color=PersistentData.instance.soloPrefs.AIColor;
			activePlayer.mat.color=PersistentData.instance.soloPrefs.PlayerColor;
			
			activePlayer.name=PersistentData.instance.soloPrefs.PlayerName;
			
			lineMat.color=activePlayer.mat.color;
			
			isSinglePlayer=true;
			AIMove=false;
			
			update=()=>
			{
				if (hasPlayed == true && pool.count == 0)
				{
					if (AIMove==false)
					{
						// This clears hasPlayed and sets AIMove in one step.
						// SinglePlayerIncrementPlayer then sees AIMove true and hands the turn to
						// players[1] before think picks its cell.
						AIMove = !(hasPlayed=false);
						
						this.SinglePlayerIncrementPlayer();
						moveCount++;
						
						if (isGameOver==false)
						{
							StartCoroutine(think());
						}
					}
					
					else
					{
						// Clearing AIMove re-enables clicks, since OnMouseUpAsButton only plays
						// while AIMove is false.
						AIMove = false;
						hasPlayed=false;
						
						this.SinglePlayerIncrementPlayer();
						moveCount++;
					}
				}
			};
		}
		
		else
		{
			noOfPlayers = PersistentData.instance.multiPrefs.NoOfPlayers;
			
			//Create the players list by name
			players = new List<Player>(noOfPlayers);
			mats=new Material[noOfPlayers];
			
			//Using a simple for loop
			for (int i=0; i < noOfPlayers; i++)
			{
				//Create a material for each
				mats[i]=new Material(shader);
				
				//Set the color for the player's material
				mats[i].color=PersistentData.instance.multiPrefs.Colors[i];
				
				//Create a player
				players.Add(new Player(PersistentData.instance.multiPrefs.Names[i], mats[i]));
			}
			
			//Set defaults for the active player and sphere materials
			activePlayer=players[0];
			
			lineMat.color=activePlayer.mat.color;
			
			AIMove=isSinglePlayer=false;
			// Resets both index and moveCount to zero.
			index=(byte)(moveCount=0);
			
			update=()=>
			{
				// Waiting for a pool count of zero holds the turn until every sphere fired by a
				// chain reaction has been dealt with.
				if (hasPlayed == true && pool.count == 0)
				{
					//Reset the flag
					hasPlayed=false;
					
					this.IncrementPlayer();
					moveCount++;
				}
			};
		}
		
		//Make an instance of the grid
		Grid g = new Grid();
		//Draw the grid
		this.blocks = g.getBlocks(rows, columns, Camera.main, out blockWidthScreenSpace, out blockWidthWorldSpace, out looseDistance, lineMat);
        pool = new ObjectPool();
		isGameOver=false;
	}

	void Start()
	{
		delay=new WaitForSeconds(delayTime);
		StartCoroutine(garbageCollection());
		
		txtUndo.text=string.Format("Rewind {0}", StoreInventory.GetItemBalance("rewind_item"));
	}
	
	// Update is called once per frame
	void Update()
	{
		update();
		
		if (Input.GetKeyDown(KeyCode.R))
		{
			Application.LoadLevel(0);
		}
		
		else if ((Input.GetKeyDown(KeyCode.Escape)==true) || (Input.GetKeyDown(KeyCode.Backspace)))
        {
			Application.LoadLevel(0);
        }
	}


	#region Multiplayer
	//Select the player with the next move
    private void IncrementPlayer()
    {
		// Elimination is only tested once each player has had a first move. With 3 players, the
		// calls at moveCount 0, 1 and 2 skip it, so nobody is removed for not yet owning a cell.
		if (moveCount >= noOfPlayers)
		{
			//Blocks that hold at least one sphere
			IEnumerable<Block> filledBlocks = blocks.Cast<Block>().Where(b => b.count > 0);

			//Remove every player who has no cell left
			for (int i=0; i < players.Count; i++)
			{
				bool ownsCell = false;
				// filledBlocks is a lazy query, so it is re-run for each player; ownership is
				// judged only by material colour.
				foreach (var block in filledBlocks)
				{
					if (block.color == players[i].mat.color)
					{
						ownsCell=true;
						break;
					}
				}

				if (ownsCell==false)
				{
					// The post-decrement makes the next pass re-check the slot the following
					// player shifts into.
					players.Remove(players[i--]);
				}
			}

			noOfPlayers=(byte)players.Count;
			// Removals shift positions, so the active player's index is looked up again.
			index=(byte)players.IndexOf(activePlayer);
		}

		if (players.Count == 1)
		{
			isGameOver=true;
			
			if (StoreInventory.GetItemBalance("no_ads") == 0)
			{
				Chartboost.showInterstitial(CBLocation.GameOver);
			}
		}

		else
		{
			//Increment player
	        activePlayer = (index == (noOfPlayers-1)) ? players[index=0] : players[++index];
			lineMat.color=activePlayer.mat.color;
		}
		
		txtName.text=string.Format("{0}'s Turn", activePlayer.name);
		
		//Record the action for undo or replay
		this.RecordActions();
    }
	#endregion

	#region Singleplayer
	private IEnumerator think()
	{
		// The integer Range gives 0 to 4. A 0, about one time in five, skips the pick among the
		// computer's own cells below.
		int rand=UnityEngine.Random.Range(0, 5);
		
		yield return null;
		
		for (int r=0; r < rows; r++)
		{
			for (int c=0; c < columns; c++)
			{
				// The first pass looks for a computer cell at capacity (count equal to type, so
				// the next play fires a chain reaction) beside a human cell that is also at
				// capacity, and plays there.
				if (blocks[r,c].color==players[1].mat.color && blocks[r,c].count==(byte)blocks[r,c].type)
				{
					if (r+1 <= rows - 1 && blocks[r+1, c].color==players[0].mat.color && blocks[r+1, c].count==(byte)blocks[r+1,c].type)
					{
						blocks[r,c].AIMove();
						yield break;
					}
					
					if (r-1 >= 0 && blocks[r-1, c].color==players[0].mat.color && blocks[r-1, c].count==(byte)blocks[r-1,c].type)
					{
						blocks[r,c].AIMove();
						yield break;
					}
					
					if (c+1 <= columns-1 && blocks[r, c+1].color==players[0].mat.color && blocks[r, c+1].count==(byte)blocks[r,c+1].type)
					{
						blocks[r,c].AIMove();
						yield break;
					}
					
					if (c-1 >= 0 && blocks[r, c-1].color==players[0].mat.color && blocks[r, c-1].count==(byte)blocks[r,c-1].type)
					{
						blocks[r,c].AIMove();
						yield break;
					}
					
					// Yielding spreads the scan over several frames.
					yield return null;
				}
			}
			yield return null;
		}
		

		//Otherwise play on one of its own cells at random
		int count=0;

		// moveCount is already 1 on the computer's first turn, because it is incremented before
		// think starts. At that point it owns no cells, so it goes straight to an empty one.
		if (rand != 0 && moveCount!=1)
		{
			for (int r=0; r < rows; r++)
			{
				for (int c=0; c < columns; c++)
				{
					if (blocks[r,c].color==players[1].mat.color)
					{
						count++;
					}
				}
				yield return null;
			}
			yield return null;
			
			// This picks the rand-th own cell in row-major order; with 4 own cells, rand falls in
			// 0 to 3.
			rand=UnityEngine.Random.Range(0, count);
			count=0;
			
			for (int r=0; r < rows; r++)
			{
				for (int c=0; c< columns; c++)
				{
					if (blocks[r,c].color == players[1].mat.color)
					{
						if (count==rand)
						{
							blocks[r,c].AIMove();
							yield break;
						}
						
						count++;
					}
				}
				
				yield return null;
			}
		}
		
		for (int r=0; r < rows; r++)
		{
			for (int c=0; c < columns; c++)
			{
				// A count of zero marks an empty cell, which any player may take.
				if (blocks[r,c].count==0)
				{
					count++;
				}
			}
			yield return null;
		}
		
		rand=UnityEngine.Random.Range(0, count);
		count=0;
		
		for (int r=0; r < rows; r++)
		{
			for (int c=0; c< columns; c++)
			{
				if (blocks[r,c].count==0)
				{
					if (rand==count)
					{
						blocks[r,c].AIMove();
						yield break;
					}
					
					count++;
				}
			}
			
			yield return null;
		}
	}
	
	private void SinglePlayerIncrementPlayer()
	{
		if (AIMove)
		{
			int count=blocks.Cast<Block>().Where(b => b.color == players[1].mat.color && b.count>0).Count();
			
			// moveCount above 2 keeps the game from ending before both sides have placed a sphere.
			if (count==0 && moveCount > 2)
			{
				isGameOver=true;
				players.RemoveAt(1);
			}
			
			else
			{	
				activePlayer = players[1];
			}
		}
		
		else
		{
			int count=blocks.Cast<Block>().Where(b => b.color == players[0].mat.color && b.count>0).Count();
			
			if (count==0 && moveCount > 2)
			{
				isGameOver=true;
				players.RemoveAt(0);
			}
			
			else
			{ 
				// The human keeps or takes the turn here when still in the game.
				activePlayer = players[0];
			}
		}
		
		lineMat.color = activePlayer.mat.color;
		
		txtName.text=string.Format("{0}'s Turn", activePlayer.name);
		
		//Record the action for undo or replay
		this.RecordActions();
	}
	#endregion
	
	private IEnumerator garbageCollection()
	{
		yield return null;
		
		while (true)
		{
			GC.Collect();
			yield return delay;
		}
	}	
	
	public void Undo()
	{
		//No rewinds left? Offer a rewarded video instead
		if (StoreInventory.GetItemBalance("rewind_item") == 0)
		{
			// OnVideoFinished grants one rewind_item when the video callback arrives.
			Chartboost.showRewardedVideo(CBLocation.GameOver);
			return;
		}
		
		int i=0;
		if (Application.loadedLevelName=="Single Player")
		{
			// Records[0] holds the current state. In single-player, Records[2] goes back past the
			// computer's and the human's last turns; in multiplayer, Records[1] steps back one
			// turn.
			i=2;
		}
		
		else
		{
			i=1;
		}
		
		if (i >=Records.Count)
		{
			return;
		}
		
		activePlayer=Records[i].activePlayer;
		// A copy is taken so that later eliminations do not alter the stored record's list.
		players=new List<Player>(Records[i].Players);
		lineMat.color=activePlayer.mat.color;
		
		index=(byte)players.IndexOf(activePlayer);
		
		for (int r=0; r < rows; r++)
		{
			for (int c=0; c < columns; c++)
			{
				blocks[r,c].count=Records[i].NoOfSpheres[r,c];
				blocks[r,c].color=Records[i].Colors[r,c];
				blocks[r,c].UndoUpdate();
			}
		}
		
		// This leaves the restored state as the newest record.
		Records.RemoveRange(0, i);
		
		txtName.text=string.Format("{0}'s Turn", activePlayer.name);
		StoreInventory.TakeItem("rewind_item", 1);
		
		txtUndo.text=string.Format("Rewind {0}", StoreInventory.GetItemBalance("rewind_item"));
	}
	
	#region Records
	private void RecordActions()
	{
		Record r=new Record();
		
		r.NoOfSpheres=new byte[rows, columns];
		r.Colors=new Color[rows, columns];
		
		for (int i=0; i < rows; i++)
		{
			for (int j=0; j < columns; j++)
			{
				r.NoOfSpheres[i,j]=blocks[i,j].count;
				r.Colors[i,j]=blocks[i,j].color;
			}
		}
		
		r.Players=new List<Player>(players);
		r.activePlayer=activePlayer;
		
		// Inserting at the front keeps the newest snapshot at index 0. When a 61st arrives, the
		// oldest, now at index 60, is dropped.
		Records.Insert(0, r);
		
		if (Records.Count > 60)
		{
			Records.RemoveAt(60);
		}
	}
	#endregion


	private void OnVideoFinished(bool ad_Shown)
	{
		//give some item
		StoreInventory.GiveItem("rewind_item" , 1);
	}
    #endregion
}
