/*
 * Runs a hidden-object level editor that loads every PNG in a desktop level folder, shows files
 * whose path contains "_bg" as the scene background and the rest as palette images, and lets items
 * be placed, moved, rotated, scaled and flagged on that background. The Start or SetRootFolder
 * path runs StartLoadingImages, which starts the Load coroutine; once every texture is loaded,
 * Load imports an existing MetaData.Json, which must come after loading because it looks sprites
 * up by name. Placed items live in _hiddenItemList, and _selectedItem links the right-panel fields
 * to one item's transform. OnClickExport writes the layout as JSON and copies the used images to
 * an export folder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine.UI;
using WyrmTale;

public class EditorMain : MonoBehaviour {

	public GameObject InputPanel;
	public Transform SpritePanel,ConfirmationPanel,ExportPanel;
	Image _sceneBg;
	string _rootFolder;
	string _sceneName;
	/// <summary>
	/// Paths waiting for Load, which takes them from the top, so files load in the reverse of the
	/// order Directory.GetFiles gave.
	/// </summary>
	Stack<string> _fileList;
	/// <summary>
	/// Placed items in placement order. Export writes them in this order, and selection and delete
	/// find entries by ItemID.
	/// </summary>
	List<HiddenItem> _hiddenItemList;
	/// <summary>
	/// Every loaded sprite, the background included, named with its file extension, such as
	/// "key.png". ImportScene finds sprites here by appending ".png" to the names stored in the
	/// JSON.
	/// </summary>
	List<Sprite> _completeTextures;
	Text _name,_iD;
	InputField _locX,_locY,_rotZ,_scaleX,_scaleY;
	Toggle isLocked;
	string _levelType;
	string _levelNumber;
	Image _thumbNail;
	/// <summary>
	/// Null until the first ItemSelect. The field, toggle, front and delete handlers all use it, so
	/// they assume an item has already been selected.
	/// </summary>
	HiddenItem _selectedItem;
	Toggle isInteractable;
	Toggle isMasked;
	int totalInteractables;
	Text InteractableText;
	// Use this for initialization
	public void Start () {
		_hiddenItemList = new List<HiddenItem> ();
		_completeTextures = new List<Sprite> ();
		_sceneBg = transform.FindChild ("Scene_BG").GetComponent<Image>();
		_name = transform.FindChild("Right_Panel/Name/txt_Name").GetComponent<Text>();
		_iD = transform.FindChild("Right_Panel/ID/txt_Id").GetComponent<Text>();
		_locX= transform.FindChild("Right_Panel/Location/LocInputX").GetComponent<InputField>();
		_locY= transform.FindChild("Right_Panel/Location/LocInputY").GetComponent<InputField>();
		_rotZ= transform.FindChild("Right_Panel/Rotation/RotInputZ").GetComponent<InputField>();
		_scaleX = transform.FindChild("Right_Panel/Scale/ScaleInputX").GetComponent<InputField>();
		_scaleY = transform.FindChild("Right_Panel/Scale/ScaleInputY").GetComponent<InputField>();
		isLocked = transform.FindChild("Right_Panel/Lock").GetComponent<Toggle>();
		isInteractable = transform.FindChild("Right_Panel/Interactable").GetComponent<Toggle>();
		isMasked = transform.FindChild("Right_Panel/Mask").GetComponent<Toggle>();
		_thumbNail = transform.FindChild("Right_Panel/SelectedImage").GetComponent<Image>();
		InteractableText =  transform.FindChild("Top_Panel/InteractableCount/Text").GetComponent<Text>();
		// Stays "Story" until one of the level-type toggle handlers replaces it. It becomes part
		// of the exported file name.
		_levelType = "Story";
		if (PlayerPrefs.HasKey ("RootFolder")) {
			_rootFolder = PlayerPrefs.GetString ("RootFolder", string.Empty);
			// Takes the text after the last underscore. For example, ".../Level_12" gives "12".
			// With no underscore, LastIndexOf returns -1, the start becomes 0, and the whole path
			// is used.
			_levelNumber = _rootFolder.Substring (_rootFolder.LastIndexOf ('_') + 1);
			StartLoadingImages(_rootFolder);
			InputPanel.transform.FindChild("InputField").GetComponent<InputField>().text = _rootFolder;
		}
		else 
		{ 
			// With no saved folder, the input panel is shown so that SetRootFolder can supply one.
			LoadData();
		}
		if (PlayerPrefs.HasKey ("SceneName")) {
			_sceneName = PlayerPrefs.GetString ("SceneName");
			ExportPanel.transform.FindChild("InputField").GetComponent<InputField>().text = _sceneName;
		}
		totalInteractables = 0;

	}

	public void LoadData()
	{
		
		InputPanel.SetActive (true);
		
	}
	
	public void HideInputPanel()
	{
		
		InputPanel.SetActive (false);
		
	}

	public void SetRootFolder()
	{
		_levelNumber = InputPanel.transform.FindChild("InputField").GetComponent<InputField>().text;
		// For example, the input "7" gives "<Desktop>/HOG_Levels_Import/Level_7". It is saved to
		// PlayerPrefs so the next Start reloads the same folder without asking.
		_rootFolder =  Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/HOG_Levels_Import/Level_"+ _levelNumber;
		PlayerPrefs.SetString("RootFolder",_rootFolder);
		Debug.Log(_rootFolder);
		HideInputPanel();
		StartLoadingImages(_rootFolder);
	}

	public void ConfirmationClose()
	{
		ConfirmationPanel.gameObject.SetActive(false);
	}
	public void HideExportPanel()
	{
		ExportPanel.gameObject.SetActive(false);
	}
	/// <summary>
	/// Resets all loaded and placed state before a new load. Destroy only takes effect at the end
	/// of the frame, so childCount stays fixed during these loops and the index loop reaches every
	/// child.
	/// </summary>
	void StartLoadingImages(string folderPath)
	{
		_hiddenItemList.Clear();
		_completeTextures.Clear();
		if (SpritePanel.childCount > 0) {
			for(int i = 0; i < SpritePanel.childCount; i++)
			{
				Destroy(SpritePanel.GetChild(i).gameObject);
			}
		}
		if (_sceneBg.transform.childCount > 0) {
			for(int i = 0; i < _sceneBg.transform.childCount; i++)
			{
				Destroy(_sceneBg.transform.GetChild(i).gameObject);
			}
		}
		_fileList = new Stack<string>();
		string[] imageFiles = Directory.GetFiles(folderPath,"*.png");
		foreach(string t in imageFiles)
		{
			_fileList.Push(t);
		}
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		while(_fileList.Count > 0)
		{
			// Peek then Pop takes the top path. Uri turns the absolute path into a file URL that
			// WWW can read.
			string file = new Uri(_fileList.Peek()).ToString();
			_fileList.Pop();
			
			WWW wStream = new WWW(file);
			while(!wStream.isDone)
			{
				yield return wStream;
			}
			
			if(wStream.isDone)
			{
				Texture2D texture = wStream.texture;
				// Fills the texture with the raw file bytes, then Apply uploads the result to the
				// GPU.
				texture.LoadImage(wStream.bytes);
				texture.Apply();
				
				// The pivot is centred and the scale is 100 pixels per unit.
				Sprite sprite = Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f),100);
				sprite.name = file.Substring(file.LastIndexOf("/")+1);
				// The test runs on the whole URI. If more than one file matches, the one loaded
				// last is the background that remains.
				if(file.Contains("_bg"))
				{
					_sceneBg.type = Image.Type.Simple;
					_sceneBg.sprite = sprite;
				}
				else
				{
				GameObject canvasImage = Instantiate(Resources.Load("HOG_Editor/Image")) as GameObject;
				canvasImage.GetComponent<Image>().sprite = sprite;
				canvasImage.transform.SetParent(SpritePanel,false);
				}
				// The background is added too, so that ImportScene can find it through MainBg.
				_completeTextures.Add(sprite);

			}
			wStream.Dispose();

			yield return null;
		}

		// Runs only after the stack is empty, because ImportScene resolves every sprite from
		// _completeTextures.
		if (File.Exists (_rootFolder + "/Export/MetaData.Json")) {
			ImportScene (_rootFolder + "/Export/MetaData.Json");
		}
		yield return null;
	}

	/// <summary>
	/// Creates the on-scene object under the background, named after the sprite. It applies only
	/// the stored location and native size; ImportScene sets rotation and scale afterwards. The new
	/// item then becomes the selection.
	/// </summary>
	public void AddItemToScene(HiddenItem item)
	{
		GameObject canvasImage = Instantiate(Resources.Load("HOG_Editor/HiddenItem")) as GameObject;
		canvasImage.GetComponent<Image>().sprite = item.ItemSprite;
		canvasImage.name = item.ItemSprite.name;
		canvasImage.GetComponent<Image>().SetNativeSize();
		canvasImage.transform.SetParent(_sceneBg.transform,false);
		canvasImage.GetComponent<RectTransform>().anchoredPosition = item.Location;
		canvasImage.GetComponent<DraggableItem>().Item = item;
		item.SetGameObjectReference(canvasImage);
		_hiddenItemList.Add (item);
		ItemSelect (item);

	}

	public void ItemSelect(HiddenItem item)
	{
		// The item left keeps the place, rotation and scale that its fields gave its transform.
		if (_selectedItem != null) {
			_selectedItem.Location = _selectedItem.GetTransformReference ().anchoredPosition;
			_selectedItem.Rotation = _selectedItem.GetTransformReference ().localEulerAngles;
			_selectedItem.Scale = _selectedItem.GetTransformReference ().localScale;
		}
		// Uses the first list entry with a matching ItemID. UpdateItem then fills the fields from
		// this entry, while the thumbnail uses the argument.
		_selectedItem = _hiddenItemList.Find (pData => pData.ItemID == item.ItemID);
		UpdateItem (item);
		_thumbNail.sprite = item.ItemSprite;
		_thumbNail.SetNativeSize();

	}
	public void UpdateItem(HiddenItem item)
	{
		// Reads _selectedItem and never uses its own argument.
		_name.text = _selectedItem.ItemSprite.name;
		_iD.text = _selectedItem.ItemID.ToString ();
		_locX.text = _selectedItem.Location.x.ToString ();
		_locY.text = _selectedItem.Location.y.ToString ();
		_rotZ.text = _selectedItem.Rotation.z.ToString ();
		_scaleX.text = _selectedItem.Scale.x.ToString ();
		_scaleY.text = _selectedItem.Scale.y.ToString ();
		isInteractable.isOn = _selectedItem.isInteractable;
		isMasked.isOn = _selectedItem.isMask;
	}

	public void OnClickBringToFront()
	{
		// As the last sibling, the item is drawn above the other items on the background.
		_selectedItem.GetTransformReference ().SetAsLastSibling ();
	}
	/// <summary>
	/// Turns the interactable flag off on every item, then recounts and retints them.
	/// </summary>
	public void ClearInteractables()
	{
		for (int i = 0; i < _hiddenItemList.Count; i++) {
			_hiddenItemList [i].isInteractable = false;
		}
		totalInteractables = 0;
		InteractableText.text = totalInteractables.ToString();
		// The black tint and the selected item's toggle are cleared with the flags.
		isInteractable.isOn = false;
		UpdateInteractableCount();
	}
	/// <summary>
	/// Recounts interactable items, tinting each one black and every other item white. It finds
	/// each object by sprite name, which works because AddItemToScene names children that way.
	/// </summary>
	void UpdateInteractableCount()
	{
		totalInteractables = 0;
		for (int i = 0; i < _hiddenItemList.Count; i++) {
			if(_hiddenItemList[i].isInteractable)
			{
				totalInteractables +=1;
				 _sceneBg.transform.FindChild (_hiddenItemList [i].ItemSprite.name).GetComponent<Image> ().color = Color.black;
			}
			else
			{
				 _sceneBg.transform.FindChild (_hiddenItemList [i].ItemSprite.name).GetComponent<Image> ().color = Color.white;
			}
		}
		InteractableText.text = totalInteractables.ToString();
	}
	public void OnLocChange(string value)
	{
		float x,y;
		// The passed value is ignored and both fields are read again, so editing either one moves
		// the item. If a field does not parse, the transform is left as it is.
		if (float.TryParse (_locX.text, out x) && float.TryParse (_locY.text, out y)) {
			_selectedItem.GetTransformReference().anchoredPosition = new Vector3(x,y,0);
		}
	}

	public void OnRotChange(string value)
	{	
		float z;
		if (float.TryParse (_rotZ.text, out z)) {

			// Only Z rotation is applied; X and Y are reset to zero.
			_selectedItem.GetTransformReference().localRotation = Quaternion.Euler(new Vector3(0,0,z));
		}
	}
	public void OnScaleChange(string value)
	{
		float x,y;
		if (float.TryParse (_scaleX.text, out x) && float.TryParse (_scaleY.text, out y)) {
			// A zero scale becomes 1. For example, inputs "0" and "2" give (1, 2, 1).
			if(x == 0)
				x = 1;
			if(y == 0)
				y = 1;
			_selectedItem.GetTransformReference().localScale = new Vector3(x,y,1);
		}
	}

	public void OnInteractableChange(bool value)
	{
		bool result;
		// Copies the toggle's current state to the selected item, then recounts so that the tint
		// and the counter follow.
		if (bool.TryParse (isInteractable.isOn.ToString (), out result)) {
			_selectedItem.isInteractable = result;
			UpdateInteractableCount();
		}
	}

	public void OnMaskChange(bool value)
	{
		bool result;
		if (bool.TryParse (isMasked.isOn.ToString (), out result)) {
			_selectedItem.isMask = result;
		}
	}

	public void OnStoryToggleChange(bool val)
	{
		// The val parameter is ignored, so every call sets the type whether the toggle turned on
		// or off.
		_levelType = "Story";
	}

	public void OnEasyToggleChange(bool val)
	{
		_levelType = "Easy";
	}

	public void OnMediumToggleChange(bool val)
	{
		_levelType = "Medium";
	}

	public void OnHardToggleChange(bool val)
	{
		_levelType = "Hard";
	}


	/// <summary>
	/// Writes "HOG_&lt;type&gt;_&lt;number&gt;.JSON" to
	/// "&lt;Desktop&gt;/HOG_Levels_Export/Level_&lt;number&gt;/", creating the folder if needed,
	/// then shows the confirmation panel.
	/// </summary>
	public void OnClickExport()
	{
		
		if (!string.IsNullOrEmpty(_levelType)) {
			HideExportPanel();
			string exportPath = Environment.GetFolderPath (Environment.SpecialFolder.Desktop) + "/HOG_Levels_Export/Level_"+ _levelNumber+"/";
			SceneModel sceneModel = new SceneModel();
			Debug.Log (exportPath);
			if (!Directory.Exists (exportPath))
				Directory.CreateDirectory (exportPath);
			
			sceneModel.SceneName = "Level_"+_levelNumber;
			sceneModel.ObjectCount = _hiddenItemList.Count;
			// Keeps the text before the first dot. For example, "forest_bg.png" becomes
			// "forest_bg", which is the name that ImportScene later extends with ".png".
			sceneModel.MainBg = _sceneBg.sprite.name.Split(new char[]{'.'})[0];
			List<HiddenItemModel> itemObjects = new List<HiddenItemModel> ();
			foreach (HiddenItem hiddenItem in _hiddenItemList) {
				HiddenItemModel model = new HiddenItemModel();
				model.Id = hiddenItem.ItemID;
				// Uses TextureName rather than the sprite name. For imported items this is the
				// name without an extension.
				model.Sprite = hiddenItem.TextureName;
				// Position, rotation and scale come from the live transform, not from the item's
				// stored fields.
				model.Location = hiddenItem.GetTransformReference().localPosition;
				model.Rotation = hiddenItem.GetTransformReference().localRotation.eulerAngles;
				model.Scale = hiddenItem.GetTransformReference().localScale;
				model.isInteractable = hiddenItem.isInteractable;
				model.isMask = hiddenItem.isMask;
				itemObjects.Add(model);
			}
			sceneModel.isCompleted = false;
			sceneModel.isLocked = isLocked.isOn;
			sceneModel.HiddenItemList = itemObjects;
			sceneModel.BestTime = "00 : 00";

		
				JSON serialized = (JSON)sceneModel;
				File.WriteAllText(exportPath + "HOG_"+_levelType+"_"+ _levelNumber + ".JSON",serialized.serialized);

			// Copies only when the source exists and the target does not. Existing exported images
			// are kept, and File.Copy without overwrite is never asked to replace a file.
			if (File.Exists (_rootFolder + "/" + _sceneBg.sprite.name) && !File.Exists (exportPath + _sceneBg.sprite.name)) {
				File.Copy (_rootFolder + "/" + _sceneBg.sprite.name, exportPath + _sceneBg.sprite.name);
			}
			foreach (HiddenItem hiddenItem in _hiddenItemList) {
				if (File.Exists (_rootFolder + "/" + hiddenItem.ItemSprite.name) && !File.Exists (exportPath + hiddenItem.ItemSprite.name)) {
					File.Copy (_rootFolder + "/" + hiddenItem.ItemSprite.name, exportPath + hiddenItem.ItemSprite.name);
					
				}	
				
			}
			ConfirmationPanel.gameObject.SetActive(true);
		}
	}

	public void ImportScene(string fileName)
	{
		JSON importScene = new JSON();
		importScene.serialized = File.ReadAllText (fileName);
		// The WyrmTale JSON conversion builds the SceneModel from the file text.
		SceneModel importModel = (SceneModel)importScene;
		Debug.Log ("Looking for : " + importModel.MainBg + ".png");
		// Find returns null when no loaded sprite has this name.
		_sceneBg.sprite = _completeTextures.Find (pData => pData.name == importModel.MainBg + ".png");
		// Loops ObjectCount times over HiddenItemList, so the stored count must not exceed the
		// list length.
		for (int i = 0; i < importModel.ObjectCount; i++) {
			HiddenItem item = new HiddenItem();

			item.ItemID = importModel.HiddenItemList[i].Id;
			Debug.Log ("Looking for : " + importModel.HiddenItemList[i].Sprite + ".png");
			item.ItemSprite = _completeTextures.Find (pData => pData.name ==importModel.HiddenItemList[i].Sprite + ".png");
			item.TextureName = importModel.HiddenItemList[i].Sprite;
			item.Location = importModel.HiddenItemList[i].Location;
			item.Rotation = importModel.HiddenItemList[i].Rotation;
			item.Scale = importModel.HiddenItemList[i].Scale;
			item.isInteractable = importModel.HiddenItemList[i].isInteractable;
			item.isMask = importModel.HiddenItemList[i].isMask;
			AddItemToScene(item);
			// Rotation and scale can only be set here because the transform exists only after
			// AddItemToScene has run.
			item.GetTransformReference().localRotation = Quaternion.Euler(item.Rotation);
			item.GetTransformReference().localScale = item.Scale;
		}
	}

	public void OnClickDelete()
	{
		Destroy(_selectedItem.GetTransformReference().gameObject);
		// Removes the first entry with the deleted item's ID, then selects the first remaining
		// item. If the list is now empty, _selectedItem still refers to the removed item.
		_hiddenItemList.Remove (_hiddenItemList.Find (pData => pData.ItemID == _selectedItem.ItemID));
		if (_hiddenItemList.Count > 0) {
			ItemSelect (_hiddenItemList [0]);
		} 
	}
}
