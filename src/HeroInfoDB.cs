/*
 * Defines a row keyed by hI_ID with a sprite name and a voice file name, a subclass Heroin2 with
 * no extra members, and a list holder for each type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Heroin : IData<int> {
    public int hI_ID { get; set; }
    //스프라이트 이름
    public string mc_illust_face { get; set; }
    //음성 파일 이름
    public string snd_voice { get; set; }

    public int Key
    {
        get { return hI_ID; }
    }
}

public class Heroins : IDataList<Heroin, int>
{

    public List<Heroin> DataList { get; set; }
}

public class Heroin2 : Heroin
{

}

public class Heroin2s : IDataList<Heroin2, int>
{

    public List<Heroin2> DataList { get; set; }
}

////////////////////////////////////////////////////////////////////////////////
