/*
 * Defines a row keyed by hI_ID that holds a script field besides the sprite and voice names, plus
 * a list holder for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Updateheroin : IData<int> {
    public int hI_ID { get; set; }
    //화자 이름
    public string mc_script { get; set; }
    //스프라이트 이름
    public string mc_illust_face { get; set; }
    //음성 파일 이름
    public string snd_voice { get; set; }

    public int Key
    {
        get { return hI_ID; }
    }
}

public class Updateheroins : IDataList<Updateheroin, int>
{

    public List<Updateheroin> DataList { get; set; }
}

////////////////////////////////////////////////////////////////////////////////
