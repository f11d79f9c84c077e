/*
 * Pairs a player's display name with a material.
 */
using UnityEngine;

public class Player{
	public string name;
	public Material mat;
	public Player(string name,Material mat)
	{
		this.name = name;
		this.mat = mat;
	}
	
}
