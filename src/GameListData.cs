/*
 * GameListData holds the values for one game list entry: an index, a parent transform, content and
 * chapter values, chapter data, an optional end time and a creation callback. The NORMAL and
 * SPECIAL subclasses add no members; their constructors only copy arguments into these properties.
 */
using UnityEngine;
using System;


public class GameListData
{
    public int nIndex { get; set; }
    public Transform Parent { get; set; }
    public eCONTENT eContent { get; set; }
    public eCHAPTER eChapter { get; set; }
    public Chapter ChapterData { get; set; }
    public DateTime? EndTime { get; set; }
    public Action ActCreate { get; set; }
}

public class GameListNORMALData : GameListData
{
    public GameListNORMALData() { }
    /// <summary>
    /// End time and callback default to null here, so a plain entry can omit them.
    /// </summary>
    public GameListNORMALData(int _Count, Transform _Parent, eCONTENT _Content, eCHAPTER _Chapter, Chapter _ChapterData, DateTime? _EndTime = null, Action _ActCreate = null)
    {
        nIndex = _Count;
        Parent = _Parent;
        eContent = _Content;
        eChapter = _Chapter;
        ChapterData = _ChapterData;
        EndTime = _EndTime;
        ActCreate = _ActCreate;
    }
}

public class GameListSPECIALData : GameListData
{
    public GameListSPECIALData() { }
    /// <summary>
    /// Unlike the NORMAL constructor, this one requires the end time and callback to be passed,
    /// though null is still accepted.
    /// </summary>
    public GameListSPECIALData(int _Count, Transform _Parent, eCONTENT _Content, eCHAPTER _Chapter, Chapter _ChapterData,  DateTime? _EndTime, Action _ActCreate)
    {
        nIndex = _Count;
        Parent = _Parent;
        eContent = _Content;
        eChapter = _Chapter;
        ChapterData = _ChapterData;
        EndTime = _EndTime;
        ActCreate = _ActCreate;
    }
}
