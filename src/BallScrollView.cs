/*
 * Shows every entry of DataManager's BallAvatarSortList in a scrolling grid of toggles, one of
 * which is the player's chosen ball. Models are made lazily from the sorted list, and each view
 * holder puts the ball's avatar prefab into its cell. Selection lives in BallModel.isSelected and
 * in PlayerPrefs under "PlayerBallID", which holds a ball id and not a list position. Start marks
 * the saved ball, and toggles and recycled cells then keep model flags and toggle states in step.
 */
using UnityEngine;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using frame8.ScrollRectItemsAdapter.Util;

/// <summary>
/// Per-item state built by CreateNewModel; isSelected is the flag that the cell toggles mirror.
/// </summary>
public class BallModel
{    public int id;
    public int BallUnlockType;
    public string BallName;
    public string BallIconName;
    public bool isSelected;
}

/// <summary>
/// Grid settings, plus the delete and cancel buttons whose interactable state follows selection
/// mode.
/// </summary>
[System.Serializable]
public class BallGridParams : GridParams
{
    public Button deleteButton;
    public Button cancelButton;
    public bool autoSelectFirstOnSelectionMode = true;
    public bool keepSelectionModeAfterDeletion = true;
}

public class BallViewsHolder : CellViewsHolder
{
    public BallCell ballcell;
    public Toggle toggle;
    public Image background;
    public ToggleOnClick toggleOnClick;
    public GameObject BallLock;
    public Transform Ballimagetransform;
    /// <summary>
    /// All views are read from the BallCell on the views root, so the cell prefab must carry one.
    /// </summary>
    public override void CollectViews()
    {
        base.CollectViews();
        this.ballcell = this.views.GetComponent<BallCell>();
        this.toggle = this.views.GetComponent<BallCell>().toggle;
        this.Ballimagetransform = this.views.GetComponent<BallCell>().Ballimage;
        this.BallLock = this.views.GetComponent<BallCell>().BallLock;

    }
    /// <summary>
    /// Old avatar children are destroyed before a new one is made. Destroy waits until the end of
    /// the frame, so childCount stays fixed during the loop and every old child is removed.
    /// </summary>
    public void UpdateViews(BallModel model)
    {       

        if (Ballimagetransform.childCount > 0)
        {
            for (int i = 0; i < Ballimagetransform.childCount; i++)
            {
                GameObject.Destroy(Ballimagetransform.GetChild(i).gameObject);
            }
        }

        GameObject avatarPrefab = Singleton<DataManager>.Instance.LoadAsset_ballavatar(model.BallIconName) as GameObject;
        Object.Instantiate(avatarPrefab,Ballimagetransform);
        
    }
    protected override RectTransform GetViews()
    {
        return root.Find("Views") as RectTransform;
    }
}

public class BallScrollView : GridAdapter<BallGridParams, BallViewsHolder>, ILazyListSimpleDataManager<BallModel>
{
    
    private bool _SelectionMode;
    private bool waitingForItemsToBeDeleted;
    private int _CurrentFreeID;
    public LazyList<BallModel> Data { get; private set; }
    /// <summary>
    /// The setter reacts only to a real change: it resets selection to id 0 and then updates
    /// visible toggles and buttons.
    /// </summary>
    private bool SelectionMode
    {
        get { return _SelectionMode; }
        set
        {
            if (_SelectionMode != value)
            {
                SetSelectionMode(value,0);
                RefreshSelectionStateForVisibleCells();
                UpdateSelectionActionButtons();
            }
        }
    }


    #region overrides 

    protected override void Awake()
    {
        // The lazy list is sized from BallAvatarSortList and makes each model through
        // CreateNewModel on first access.
        Data = new LazyList<BallModel>(CreateNewModel, Singleton<DataManager>.Instance.BallAvatarSortList.Count);
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        this.LazySetNewItems(Singleton<DataManager>.Instance.BallAvatarSortList.Count);
        // If nothing is saved, the default comes from the global config entry "default_ball_id".
        var ballId = PlayerPrefs.GetInt("PlayerBallID",  Singleton<Preboot>.Instance.GlobalConfigDict["default_ball_id"].intValue);
        // This marks the model whose id equals the saved value, which may differ from its position
        // in the grid.
        SetSelectionMode(true, ballId);
        RefreshSelectionStateForVisibleCells(); 
    }
    protected override void Update()
    {    
         base.Update();
    }
    /// <summary>
    /// Whatever the caller passes, the content end edge is always kept stationary, and the cell
    /// count is first reset to Data.Count.
    /// </summary>
    public override void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
    {
        _CellsCount = Data.Count;
        base.Refresh(true, keepVelocity);
    }

    protected override CellGroupViewsHolder<BallViewsHolder> CreateViewsHolder(int itemIndex)
    {
        var group = base.CreateViewsHolder(itemIndex);
        for (int i = 0; i < group.ContainingCellViewsHolders.Length; i++)
        {
            var cellVH = group.ContainingCellViewsHolders[i];
            // The listener captures this holder, so a recycled holder reports whichever item it
            // shows at the moment the toggle changes.
            cellVH.toggle.onValueChanged.AddListener((isOn) => { if (isOn) OnCellToggled(cellVH); });
        }
        return group;
    }

    protected override void UpdateCellViewsHolder(BallViewsHolder viewsHolder)
    {
        // Recycled cells get their avatar and toggle state here, which covers cells scrolled into
        // view after a selection change.
        var model = Data[viewsHolder.ItemIndex];       
        viewsHolder.UpdateViews(model);
        UpdateSelectionState(viewsHolder, model); 
    }

    #endregion

    #region param input callbacks     
    /// <summary>
    /// Clears every flag and then marks this cell's model, so at most one model is selected, and
    /// saves its id.
    /// </summary>
    void OnCellToggled(BallViewsHolder cellVH)
    {
        var model = Data[cellVH.ItemIndex];
        for(int i = 0; i < Data.Count; ++i)
        {
            Data[i].isSelected = false;
        }
        model.isSelected = true;     
        PlayerPrefs.SetInt("PlayerBallID", model.id);

    }
    #endregion    
    void OnItemCountChangeRequested(int newCount)
    {
        _CurrentFreeID = 0;
        this.LazySetNewItems(newCount);
    }
    void UpdateSelectionActionButtons()
    {     
        // The delete button is only ever turned off here and never turned on.
        if (!_SelectionMode)
            _Params.deleteButton.interactable = false;
        _Params.cancelButton.interactable = _SelectionMode;
    }
    /// <summary>
    /// Only cells on screen are touched, and the rest pick up their state when
    /// UpdateCellViewsHolder shows them.
    /// </summary>
    void RefreshSelectionStateForVisibleCells()
    {
        var count = GetNumVisibleCells();
        for (int i = 0; i < count; ++i)
        {
            var cellVH = GetCellViewsHolder(i);
            UpdateSelectionState(cellVH, Data[cellVH.ItemIndex]);
        }
    }
    void UpdateSelectionState(BallViewsHolder viewsHolder, BallModel model)
    {
        // Setting isOn raises onValueChanged when the value changes, which calls OnCellToggled
        // again when it turns on.
        viewsHolder.toggle.isOn= model.isSelected;
    }


    /// <summary>
    /// ballId is matched against model ids, so with ids 0 to 9 and ballId 3 only the model with id 3
    /// is flagged; an id no model has leaves none selected. The loop runs over _CellsCount, which
    /// Refresh sets to Data.Count.
    /// </summary>
    private void SetSelectionMode(bool active,int ballId)
    {
        _SelectionMode = active;
       
            for (int i = 0; i < _CellsCount; i++)
            {
            if(Data[i].id != ballId)
            {
                Data[i].isSelected = false;
            }
            else
            {
                 Data[i].isSelected = true;
            }
            }
        
    
        waitingForItemsToBeDeleted = false;
    }
    /// <summary>
    /// Reads the entry at the same position in BallAvatarSortList, so that list's order sets the
    /// grid order.
    /// </summary>
    BallModel CreateNewModel(int index)
    {
        return new BallModel { BallName = Singleton<DataManager>.Instance.BallAvatarSortList[index].prefabsBallName, BallIconName=Singleton<DataManager>.Instance.BallAvatarSortList[index].iconBallName,BallUnlockType = Singleton<DataManager>.Instance.BallAvatarSortList[index].type, id = Singleton<DataManager>.Instance.BallAvatarSortList[index].ballID};
    }
}
