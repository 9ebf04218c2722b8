using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 트랜스퍼 테이블이 우리에게 제공하는 정보는
/// BaseCard Kind에서 착안된 Trans_Type 과,
/// BaseCard ID를 참조한 Trans_CardID 가 있습니다.
///
/// 1. Trans_Type으로 트랜스퍼 리스트를 필터링 한 뒤,
///     eBaseCardKind : CHARACTER = 캐릭터,
///     eBaseCardKind : SKILL_CARD = 스킬카드,
///     eBaseCardKind : MATERIAL = 부품
/// 2. Trans_CardID값으로 그 아이디에 해당하는 오브젝트를 참조해서,
///     Scene에 인스턴스화 시켜서 보여줍니다.
/// </summary>
public class Transfer : IData<int> {

    public int Trans_ID { get; set; } // 트랜스퍼 이벤트
    public int Trans_Type { get; set; } // 1. BaseCard에 대한 Kind
    /// <summary>
    /// A plain cast with no range check. An int outside the enum still casts, to an unnamed value.
    /// </summary>
    public eTransType Trans_Type_Enum { get { return (eTransType)Trans_Type; } }
    public int Trans_CardID { get; set; } // 2. 이 BaseCard Type 인 카드에 대한 ID를 찾아서 카드 보여주기
    public int Trans_Rate { get; set; } // 해당 카드의 트랜스퍼 확률
    /// <summary>
    /// Trans_Rate is kept as an int. Whatever reads it must define the total the rates are measured
    /// against.
    /// </summary>
    public int Trans_Price { get; set; }

	public int Key {
		get { return Trans_ID; }
	}
}

public class Transfers : IDataList<Transfer, int> {

	public List<Transfer> DataList { get; set; }
}
