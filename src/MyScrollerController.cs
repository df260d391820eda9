/*
 * Feeds an EnhancedScroller the player's songs in fixed 240-unit cells and passes a cell's click
 * to SingleModeReStart with the song name. The cell count comes from SortMySongDic, but cell data
 * comes from MysongList, which AddMySong rebuilds before reloading. Both must therefore match when
 * cells are requested. LeftMySong saves the scroll position for the next reload and clears each
 * listed song's new flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

public class MyScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
	public GameManager1 gamemanager;

	private SongStoreData songStoreData;

	public EnhancedScroller scroller;

	public EnhancedScrollerCellView cellViewPrefab;

	public float cellSize;

	public float LastScrollerPosition;

	public bool isstart;

	private bool ischeck;

	private List<SongStoreData> MysongList = new List<SongStoreData>();

	private StringBuilder stringbuilder = new StringBuilder();

	private void Awake()
	{
		this.scroller.Delegate = this;
		this.cellSize = 240f;
	}

	private void Start()
	{
		this.isstart = true;
	}

	private void OnEnable()
	{
		this.ischeck = true;
	}

	private void Update()
	{
	}

	public int GetNumberOfCells(EnhancedScroller scroller)
	{
		return Singleton<DataManager>.Instance.SortMySongDic.Count;
	}

	public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return this.cellSize;
	}

	public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		MysongCellView mysongCellView = scroller.GetCellView(this.cellViewPrefab) as MysongCellView;
		mysongCellView.SetData(this.MysongList[cellIndex], this.cellSize);
		mysongCellView.cellButtonClicked = new MyCellButtonClickedDelegate(this.CellButtonDataIntegerClicked);
		return mysongCellView;
	}

	private void CellButtonDataIntegerClicked(string songname)
	{
		this.gamemanager.SingleModeReStart(songname);
	}

	private void SortSong()
	{
		this.MysongList.Clear();
		foreach (KeyValuePair<string, SongStoreData> keyValuePair in Singleton<DataManager>.Instance.SortMySongDic)
		{
			this.MysongList.Add(keyValuePair.Value);
		}
	}

	public void AddMySong()
	{
		this.SortSong();
		this.scroller.ReloadData(this.LastScrollerPosition);
	}

	public void LeftMySong()
	{
		// Before Start has run, the saved position is reset to 0 instead of being read from the
		// scroller.
		if (!this.isstart)
		{
			this.LastScrollerPosition = 0f;
			return;
		}
		this.LastScrollerPosition = this.scroller.NormalizedScrollPosition;
		// ischeck is set on each enable, so the new flags are cleared at most once per time the
		// panel is enabled.
		if (this.ischeck)
		{
			for (int i = 0; i < this.MysongList.Count; i++)
			{
				this.stringbuilder.Remove(0, this.stringbuilder.Length);
				this.stringbuilder.Append(this.MysongList[i].songName);
				this.stringbuilder.Append("_IsNew");
				PlayerPrefs.SetInt(this.stringbuilder.ToString(), 0);
			}
			this.ischeck = false;
		}
	}
}
