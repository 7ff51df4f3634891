/*
 * One cell of an equipment list. SetAdapter binds an EquipmentItem and a click callback, and
 * UpdateView mirrors the item's icon, lock, equipped marker and cost. Clicks, registered only
 * while enabled, report the cell's Index and then refresh it. UpdateView reads the item, so
 * SetAdapter must run before any click.
 */
using UnityEngine;

public class EquipItem : MonoBehaviour {

	public UISprite itemIcon;
	public GameObject lockIcon;
	public GameObject equipIcon;

	public UILabel costLable;

	private EquipmentItem item;
	private OnItemClick onClickDel;
	private UIButton button;

	public int Index {
		get;
		set;
	}

	void Awake() {
		button = GetComponent<UIButton>();	
	}

	void OnEnable() {
		Utils.RegisterButtonListener(button, OnClick);
	}

	void OnDisable() {
		Utils.UnRegisterButtonListener(button, OnClick);
	}

    public void SetAdapter (EquipmentItem item, OnItemClick onClickCallback) {
        this.item = item;
        UpdateView();
        onClickDel = onClickCallback;
    }

    public EquipmentItem Item {
    	get {
    		return item;
    	}
    }

    public void OnClick() {
    	if (onClickDel != null) {
			onClickDel(Index);    		
    	}
    	// Refreshes after the callback, so any change it makes to the item shows at once.
    	UpdateView();
    }

    public void UpdateView() {
        itemIcon.spriteName = item.name;
        itemIcon.MakePixelPerfect();
        lockIcon.SetActive(!item.unlocked);
        equipIcon.SetActive(item.equiped);
        costLable.text = item.cost.ToString();
    }
}
