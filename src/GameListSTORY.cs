/*
 * An empty subclass of GameList; the story list uses its inherited behaviour unchanged.
 */
using UnityEngine;

public class GameListSTORY : GameList
{
	
}
