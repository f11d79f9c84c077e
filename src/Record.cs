/*
 * Plain data holder pairing two 2D arrays with a current Player and a list of players.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;

public class Record {
	public byte[,] NoOfSpheres;
	public Player activePlayer;
	public Color[,] Colors;
	/// <summary>
	/// Only the list starts non-null; both arrays stay null until assigned.
	/// </summary>
	public List<Player> Players = new List<Player>();
	
	public Record () {
	
	}
}
