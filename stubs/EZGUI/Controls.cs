// Stand-in for the UI kit's (EZGUI) controls: IUIObject, IKeyFocusable, POINTER_INFO, the EZ
// delegates, UIButton, UITextField, UISlider, UIStateToggleBtn, UIProgressBar, UIListItem,
// UIScrollList, UIPanel and UIManager, with only the members the game's scripts call.
// Written from the callers in src/. The host taps or hovers a control by calling its OnInput with a
// POINTER_INFO whose evt is TAP, or MOVE and MOVE_OFF, and types into the focused field with
// UIManager.instance.TypeText.
using System.Collections.Generic;
using UnityEngine;

public interface IUIObject {
	string name { get; set; }
	Transform transform { get; }
	GameObject gameObject { get; }
}

/// <summary>What takes the keyboard: UIManager.instance.FocusObject.</summary>
public interface IKeyFocusable {
	string Content { get; }
	void TypeChar (char c);
	void Commit ();
}

public delegate void EZValueChangedDelegate (IUIObject obj);
public delegate void EZInputDelegate (ref POINTER_INFO ptr);
public delegate void EZKeyboardCommitDelegate (IKeyFocusable control);

/// <summary>One pointer event sent to a control.</summary>
public struct POINTER_INFO {
	public enum INPUT_EVENT { PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF }

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

/// <summary>What every control shares: state, text, sounds, delegates, pointer input.</summary>
public class AutoSpriteControlBase : SpriteBase, IUIObject {
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public SpriteText spriteText;
	public AudioSource soundOnClick;
	public AudioSource soundOnOver;
	protected CONTROL_STATE state = CONTROL_STATE.NORMAL;
	protected bool isEnabled = true;
	protected string ownText = "";
	protected EZValueChangedDelegate changeDelegate;
	protected EZInputDelegate inputDelegate;

	public CONTROL_STATE controlState {
		get { return state; }
	}

	/// <summary>false also puts the control in DISABLED; true brings a DISABLED one back to NORMAL.</summary>
	public bool controlIsEnabled {
		get { return isEnabled; }
		set {
			isEnabled = value;
			if (!value) {
				state = CONTROL_STATE.DISABLED;
			}
			else if (state == CONTROL_STATE.DISABLED) {
				state = CONTROL_STATE.NORMAL;
			}
		}
	}

	/// <summary>The label's text (its SpriteText's when it has one).</summary>
	public string Text {
		get { return spriteText != null ? spriteText.Text : ownText; }
		set {
			ownText = value == null ? "" : value;
			if (spriteText != null) {
				spriteText.Text = ownText;
			}
		}
	}

	public void SetControlState (CONTROL_STATE s) {
		state = s;
	}

	public void SetValueChangedDelegate (EZValueChangedDelegate del) {
		changeDelegate = del;
	}

	public void SetInputDelegate (EZInputDelegate del) {
		inputDelegate = del;
	}

	public override void Hide (bool tf) {
		base.Hide(tf);
		if (spriteText != null) {
			spriteText.Hide(tf);
		}
	}

	/// <summary>True when a pointer event would reach the control: active, shown, enabled, not
	/// DISABLED, and UIManager.instance.blockInput off.</summary>
	public bool AcceptsInput () {
		return gameObject.activeInHierarchy && !hidden && isEnabled && state != CONTROL_STATE.DISABLED
			&& !UIManager.instance.blockInput;
	}

	/// <summary>The kit's pointer input. Every event goes to the input delegate; a TAP plays
	/// soundOnClick and calls the value-changed delegate (after the control's own reaction).</summary>
	public void OnInput (ref POINTER_INFO ptr) {
		if (!AcceptsInput()) {
			return;
		}
		if (ptr.targetObj == null) {
			ptr.targetObj = this;
		}
		if (inputDelegate != null) {
			inputDelegate(ref ptr);
		}
		switch (ptr.evt) {
		case POINTER_INFO.INPUT_EVENT.MOVE:
			if (state == CONTROL_STATE.NORMAL) {
				state = CONTROL_STATE.OVER;
				PlaySound(soundOnOver);
			}
			break;
		case POINTER_INFO.INPUT_EVENT.PRESS:
			state = CONTROL_STATE.ACTIVE;
			break;
		case POINTER_INFO.INPUT_EVENT.RELEASE:
		case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
		case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
			state = CONTROL_STATE.NORMAL;
			break;
		case POINTER_INFO.INPUT_EVENT.TAP:
			state = CONTROL_STATE.NORMAL;
			PlaySound(soundOnClick);
			OnTap();
			break;
		}
	}

	protected virtual void OnTap () {
		ValueChanged();
	}

	protected void ValueChanged () {
		if (changeDelegate != null) {
			changeDelegate(this);
		}
	}

	static void PlaySound (AudioSource sound) {
		if (sound != null) {
			sound.Play();
		}
	}
}

public class UIButton : AutoSpriteControlBase {
}

/// <summary>A text field: a tap focuses it; typed characters go to its text, Enter calls its
/// commit delegate.</summary>
public class UITextField : AutoSpriteControlBase, IKeyFocusable {
	protected EZKeyboardCommitDelegate commitDelegate;

	public string Content {
		get { return Text; }
	}

	public void SetCommitDelegate (EZKeyboardCommitDelegate del) {
		commitDelegate = del;
	}

	/// <summary>One typed character; '\b' removes the last one. A disabled or hidden field ignores it.</summary>
	public void TypeChar (char c) {
		if (!isEnabled || hidden) {
			return;
		}
		string t = Text;
		if (c == '\b') {
			if (t.Length > 0) {
				Text = t.Substring(0, t.Length - 1);
			}
		}
		else {
			Text = t + c;
		}
	}

	public void Commit () {
		if (commitDelegate != null) {
			commitDelegate(this);
		}
	}

	protected override void OnTap () {
		UIManager.instance.FocusObject = this;
		base.OnTap();
	}
}

/// <summary>A slider from 0 to 1: setting Value calls the value-changed delegate; a tap does not.</summary>
public class UISlider : AutoSpriteControlBase {
	public float defaultValue;
	protected float val;
	protected bool valueSet;

	public float Value {
		get { return val; }
		set {
			val = Mathf.Clamp01(value);
			valueSet = true;
			ValueChanged();
		}
	}

	void Start () {
		if (!valueSet) {
			val = Mathf.Clamp01(defaultValue);
		}
	}

	protected override void OnTap () {
	}
}

/// <summary>A button with named states ("On", "Off" unless the scene names others); a tap moves
/// to the next state, then calls the value-changed delegate.</summary>
public class UIStateToggleBtn : AutoSpriteControlBase {
	public string[] stateNames = new string[] { "On", "Off" };
	protected int stateNum;

	public string StateName {
		get { return stateNames[stateNum]; }
	}

	/// <summary>Moves to the named state and calls the value-changed delegate.</summary>
	public void SetToggleState (string stateName) {
		int i = System.Array.IndexOf(stateNames, stateName);
		if (i >= 0) {
			stateNum = i;
			ValueChanged();
		}
	}

	protected override void OnTap () {
		stateNum = (stateNum + 1) % stateNames.Length;
		ValueChanged();
	}
}

/// <summary>A bar showing a Value from 0 to 1.</summary>
public class UIProgressBar : AutoSpriteControlBase {
	protected float val;

	public float Value {
		get { return val; }
		set { val = Mathf.Clamp01(value); }
	}
}

/// <summary>A row of a UIScrollList; a tap selects it in its list, then calls its delegate.</summary>
public class UIListItem : UIButton {
	public SpriteRoot[] layers = new SpriteRoot[0];
	public bool ignoreClipping;
	public UIScrollList list;
	public int Index;

	protected override void OnTap () {
		if (list != null) {
			list.SetSelectedItem(Index);
		}
		base.OnTap();
	}
}

/// <summary>A list of UIListItem rows: the scene's own items (sceneItems) and those made by
/// CreateItem, numbered from 0 in order.</summary>
public class UIScrollList : MonoBehaviour {
	public GameObject[] sceneItems = new GameObject[0];
	public UISlider slider;
	protected List<UIListItem> items = new List<UIListItem>();
	protected UIListItem selected;

	public UIListItem SelectedItem {
		get { return selected; }
	}

	void Start () {
		foreach (GameObject go in sceneItems) {
			UIListItem item = go != null ? go.GetComponent<UIListItem>() : null;
			if (item != null && !items.Contains(item)) {
				AddItem(item);
			}
		}
	}

	/// <summary>Copies the prefab under the list, shows the text on it, adds it at the end.</summary>
	public UIListItem CreateItem (GameObject prefab, string text) {
		GameObject go = Object.Instantiate(prefab);
		// Named by its text, so that the host can tap one row among copies of one prefab.
		go.name = text;
		go.transform.parent = transform;
		go.SetActive(true);
		UIListItem item = go.GetComponent<UIListItem>();
		if (item == null) {
			item = go.AddComponent<UIListItem>();
		}
		if (item.spriteText == null) {
			item.spriteText = go.GetComponentInChildren<SpriteText>();
		}
		item.Text = text;
		AddItem(item);
		return item;
	}

	protected void AddItem (UIListItem item) {
		item.list = this;
		item.Index = items.Count;
		items.Add(item);
	}

	public UIListItem GetItem (int index) {
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public void SetSelectedItem (int index) {
		selected = GetItem(index);
	}

	/// <summary>Empties the list; with destroy, the rows' objects are destroyed too.</summary>
	public void ClearList (bool destroy) {
		foreach (UIListItem item in items) {
			if (item == null) {
				continue;
			}
			item.list = null;
			if (destroy) {
				Object.Destroy(item.gameObject);
			}
		}
		items.Clear();
		selected = null;
	}
}

/// <summary>A panel that BringIn and Dismiss move to the local positions its scene gives it.</summary>
public class UIPanel : MonoBehaviour {
	public Vector3 shownPosition;
	public Vector3 dismissedPosition;

	public void BringIn () {
		transform.localPosition = shownPosition;
	}

	public void Dismiss () {
		transform.localPosition = dismissedPosition;
	}
}

/// <summary>The scene's UI manager: input blocking and keyboard focus. Made on demand, one per
/// level (a new level starts with input open and no focus).</summary>
public class UIManager : MonoBehaviour {
	static UIManager current;

	public bool blockInput;
	public IKeyFocusable FocusObject;

	public static UIManager instance {
		get {
			// The scene's own one; a fresh engine (or a new level) gets a new one.
			if (current == null || FindObjectOfType<UIManager>() != current) {
				current = FindObjectOfType<UIManager>();
				if (current == null) {
					current = new GameObject("UIManager").AddComponent<UIManager>();
				}
			}
			return current;
		}
	}

	void Awake () {
		current = this;
	}

	/// <summary>Return (or the keypad's Enter) and Backspace reach the focused field as typed.</summary>
	void Update () {
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
			TypeText("\n");
		}
		if (Input.GetKeyDown(KeyCode.Backspace)) {
			TypeText("\b");
		}
	}

	public void LockInput () {
		blockInput = true;
	}

	public void UnlockInput () {
		blockInput = false;
	}

	/// <summary>For the host: types the text into FocusObject. '\b' removes a character; '\n' or
	/// '\r' is Enter: the focus is let go, then the field's commit delegate is called.</summary>
	public void TypeText (string text) {
		foreach (char c in text) {
			IKeyFocusable target = FocusObject;
			if (target == null) {
				return;
			}
			if (c == '\n' || c == '\r') {
				FocusObject = null;
				target.Commit();
			}
			else {
				target.TypeChar(c);
			}
		}
	}
}
