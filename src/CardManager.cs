/*
 * A global access point created lazily. The first read of instance finds a CardManager already in
 * the scene or creates a GameObject carrying one, then calls init. Awake keeps it across scene
 * loads, and OnApplicationQuit clears the static reference. The card and formation getters read
 * from the player field and return 0 or null while it is null.
 */
using UnityEngine;

public class CardManager : UnityEngine.MonoBehaviour
{

		private static CardManager _instance = null;

		public static CardManager instance
		{
				get
				{
						if (_instance == null)
						{    // 인스턴스 변수를 세팅한 적이 없다면

								// The as-cast yields null when no CardManager exists in the scene,
								// which leads to creating one.
								_instance = FindObjectOfType(typeof(CardManager)) as CardManager;

								if (_instance == null)
								{       // 다운 캐스팅에도 실패했을 경우
										GameObject temp = new GameObject("CardManager");
										_instance = temp.AddComponent(typeof(CardManager)) as CardManager;
								}
								// 인스턴스 변수 세팅에 성공했을 경우
								if (_instance)
								{
										_instance.init();
								}

						}

						return _instance;
				}
		}
		Player player;
		Enemy enemy;

		void init()
		{
		}

		public void initTeaminformation()
		{
		}

		public void initBattle()
		{

		}

		public void savePlayerData()
		{
		}

		public FormationType getFormationType()
		{
				return FormationType.f433;
		}

		//내가 가지고있는 정보 받아오자

		public int getUserCardCount()
		{
				if (player != null)
				{
						return player.m_CardList.Count;
				}
				return 0;
		}
		public Card getUserCard(int idx)
		{

				if (player != null)
				{
						return player.GetCard(idx);
				}
				return null;
		}
		public Card getFormationCard(int line, int n)
		{
				if (player != null)
				{
						// The line index is cast straight to eBATTLEPLAY_POSITION, so callers must
						// pass that enum's numeric values.
						return player.GetFormationCard((eBATTLEPLAY_POSITION)line, n);
				}
				return null;
		}

		public int getFormationCardCount(int line)
		{
				if (player != null)
				{
						return player.GetFormationCardCont((eBATTLEPLAY_POSITION)line);
				}
				return 0;
		}

		void OnApplicationQuit()
		{
				_instance = null;
		}

		void Awake()
		{
				DontDestroyOnLoad(this);
		}

		void Start()
		{
		}

		void Update()
		{
		}

		//플랜번호 받고 그 플랜의 있냐없냐
		public bool isFormationSetCard(int formationIdx)
		{
				return false;
		}
		//카드를 저장할수 있냐???
		public bool setFormationCard(int formationIdx, int cardIdx)
		{
				return false;
		}

		public void unFormationCard(Card card, int formationIdx)
		{
		}

		public Card getAceCard()
		{
				if (player != null)
				{
						return player.GetAceCard();

				}
				return null;
		}

		public Player getPlayer()
		{
				return player;
		}

		public Enemy getEnemy()
		{
				return enemy;
		}
}
