/*
 * Keeps the player's collection records keyed by id and finds which collection slot holds a given
 * character.
 */
using System.Collections.Generic;

public class CollectionManager : Singleton<CollectionManager>
{
	//---------------------------------------------------------------------------------------------------
	// Private
	//---------------------------------------------------------------------------------------------------
	Dictionary< int, BasicCollection > m_CollectionStates = new Dictionary< int, BasicCollection >();
	
	//---------------------------------------------------------------------------------------------------
	// Initializing
	//---------------------------------------------------------------------------------------------------
	CollectionManager() : base()
	{
	}

	public void Clear()
	{
		m_CollectionStates.Clear();
	}
	
	public void AddInfo( BasicCollection info )
	{
		// Dictionary.Add throws ArgumentException for an id already stored.
		m_CollectionStates.Add( info.id, info );
	}

	public BasicCollection GetInfo( int id )
	{
		BasicCollection ret = null;
		m_CollectionStates.TryGetValue( id, out ret );
		return ret;
	}

	public byte GetCollectionState( Character charInfo, out ColPlayerInfo outInfo )
	{
		// With no match, the caller gets this default: the character id as Col_Player_N, 0 as
		// Col_Player_E, and a return value of 0.
		outInfo = new ColPlayerInfo();
		outInfo.Col_Player_N = charInfo.Ch_ID;
		outInfo.Col_Player_E = 0;//"Survey2011.xls":  Col_Player_E 을 Int32로수정
		
		foreach( BasicCollection basic in m_CollectionStates.Values )
		{
			Collection info = SingletonBehaviour< DBManager >.Instance.GetCollection( basic.id );
			
			for( int i = 0; i < info.ColPlayerInfoList.Length; ++i )
			{
				ColPlayerInfo playerInfo = info.ColPlayerInfoList[ i ];
				
				// A zero Col_Player_N ends that collection's list, and the scan moves on to the
				// next collection.
				if( playerInfo.Col_Player_N == 0 ){ break; }
				if( playerInfo.Col_Player_N == charInfo.Ch_ID ||
				    playerInfo.Col_Player_E == charInfo.Ch_ID )
				{
					outInfo = playerInfo;//"Survey2011.xls":  Col_Player_E 을 Int32로수정
					// A character matches on either id field, and the card entry at the same index
					// as the matched slot is returned.
					return basic.card[ i ];
				}
			}
		}
		
		return 0;
	}
}
