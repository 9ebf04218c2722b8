using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A draggable panel over a long list that keeps only as many item objects as the clip area can
/// show (plus one before and after). The data live in DataObjectList; each item object
/// (a UIScrollListItemBase made from the item prefab under ParentGrid) shows the data at its
/// Index, and as the list scrolls the items are moved and handed the data of the rows that come
/// into view. Rows are CellHeight apart downwards (Vertical) or m_CellWidth apart to the right
/// (Horizontal), and the list's bounds span every row, not only the items that exist.
/// </summary>
public class UIDraggablePanel2 : UIDraggablePanel
{
	public enum EArrangement { Horizontal, Vertical }

	[SerializeField] EArrangement m_Arrangement = EArrangement.Vertical;
	[SerializeField] GameObject m_ItemPrefab;
	[SerializeField] float m_CellHeight = 100f;
	[SerializeField] float m_CellWidth = 100f;

	public Transform ParentGrid;
	public List<object> DataObjectList = new List<object>();
	public List<UIScrollListItemBase> mList = new List<UIScrollListItemBase>();

	int m_FirstIndex = -1;
	Vector4 m_LastClip;

	public EArrangement Arrangement { get { return m_Arrangement; } }
	public float CellHeight { get { return m_CellHeight; } }
	float CellSize { get { return m_Arrangement == EArrangement.Vertical ? m_CellHeight : m_CellWidth; } }

	protected override void Awake()
	{
		base.Awake();
		if (ParentGrid == null) ParentGrid = transform.childCount > 0 ? transform.GetChild(0) : transform;
	}

	public void AddDataObject(object data)
	{
		DataObjectList.Add(data);
	}

	public void RemoveDataObject(object data)
	{
		DataObjectList.Remove(data);
	}

	/// <summary>Makes the item objects for the data (from template, or the panel's own prefab when
	/// null), telling onCreate of each new one, and shows the rows at the present scroll place.</summary>
	public void Init(GameObject template = null, Action<GameObject> onCreate = null)
	{
		if (template != null) m_ItemPrefab = template;
		DestroyItems();
		if (m_ItemPrefab == null || ParentGrid == null) return;

		int count = Mathf.Min(DataObjectList.Count, VisibleCount());
		for (int i = 0; i < count; ++i)
		{
			GameObject go = NGUITools.AddChild(ParentGrid.gameObject, m_ItemPrefab);
			if (onCreate != null) onCreate(go);
			UIScrollListItemBase item = go.GetComponent<UIScrollListItemBase>();
			if (item != null) mList.Add(item);
		}
		ForceUpdateCurrentPosition();
	}

	/// <summary>Rows the clip area shows at once, plus one on each side.</summary>
	int VisibleCount()
	{
		Vector4 clip = panel != null ? panel.clipRange : Vector4.zero;
		float view = m_Arrangement == EArrangement.Vertical ? clip.w : clip.z;
		if (view <= 0f || CellSize <= 0f) return DataObjectList.Count;
		return Mathf.CeilToInt(view / CellSize) + 2;
	}

	/// <summary>The first row to show at the present scroll place.</summary>
	int FirstIndex()
	{
		Vector4 clip = panel != null ? panel.clipRange : Vector4.zero;
		Vector3 grid = ParentGrid != null ? ParentGrid.localPosition : Vector3.zero;
		float size = CellSize;
		if (size <= 0f) return 0;
		float passed = m_Arrangement == EArrangement.Vertical
			? grid.y - (clip.y + clip.w * 0.5f)
			: (clip.x - clip.z * 0.5f) - grid.x;
		int first = Mathf.FloorToInt(passed / size) - 1;
		return Mathf.Clamp(first, 0, Mathf.Max(0, DataObjectList.Count - mList.Count));
	}

	/// <summary>Hands the items the rows now in view, when the view has moved to other rows.</summary>
	public void UpdateCurrentPosition()
	{
		int first = FirstIndex();
		if (first == m_FirstIndex) return;
		m_FirstIndex = first;
		for (int i = 0; i < mList.Count; ++i)
		{
			UIScrollListItemBase item = mList[i];
			if (item == null) continue;
			int index = first + i;
			bool has = index < DataObjectList.Count;
			item.gameObject.SetActive(has);
			if (!has) continue;
			float offset = index * CellSize;
			Vector3 pos = item.transform.localPosition;
			item.transform.localPosition = m_Arrangement == EArrangement.Vertical
				? new Vector3(pos.x, -offset, pos.z)
				: new Vector3(offset, pos.y, pos.z);
			item.Index = index;
			item.dataObject = DataObjectList[index];
		}
	}

	/// <summary>Hands every item its row again, e.g. after rows were removed.</summary>
	public void ForceUpdateCurrentPosition()
	{
		m_FirstIndex = -1;
		UpdateCurrentPosition();
		UpdateScrollbars(true);
	}

	/// <summary>Lets every item show its data again (the data changed in place).</summary>
	public void AllUpdateScrollItem()
	{
		foreach (UIScrollListItemBase item in mList)
		{
			if (item != null && item.gameObject.activeSelf) item.UpdateScrollItem();
		}
	}

	/// <summary>Drops the item objects and the data.</summary>
	public void OnDestroy()
	{
		DestroyItems();
		DataObjectList.Clear();
	}

	void DestroyItems()
	{
		foreach (UIScrollListItemBase item in mList)
		{
			if (item == null) continue;
			item.transform.parent = null;
			Destroy(item.gameObject);
		}
		mList.Clear();
		m_FirstIndex = -1;
	}

	/// <summary>Spans every row of the data, whether its item exists or not.</summary>
	public override Bounds bounds
	{
		get
		{
			Bounds b = base.bounds;
			if (DataObjectList.Count == 0 || ParentGrid == null) return b;
			Vector3 grid = ParentGrid.localPosition;
			float size = CellSize, half = size * 0.5f, length = DataObjectList.Count * size;
			Vector3 min = b.min, max = b.max;
			if (m_Arrangement == EArrangement.Vertical)
			{
				min.y = grid.y + half - length;
				max.y = grid.y + half;
			}
			else
			{
				min.x = grid.x - half;
				max.x = grid.x - half + length;
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		Vector4 clip = panel != null ? panel.clipRange : Vector4.zero;
		if (clip != m_LastClip)
		{
			m_LastClip = clip;
			UpdateCurrentPosition();
		}
	}
}
