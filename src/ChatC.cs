/*
 * Shows the cached chat messages in the Grid child and opens the full chat window when the child
 * button is clicked. While enabled, it redraws on every NEW_MESSAGE event. If From names a view,
 * that view is closed while chat is open and reopened by the chat's close callback.
 */
using Sword;
using UnityEngine;

public class ChatC : MonoBehaviour
{
	private GameObject grid;
	
	public string From;
	
	void Awake()
	{
		this.grid = GameObjectUtil.GetChild(this.gameObject, "Grid");
		
		EventDelegate.Add(this.gameObject.GetComponentInChildren<UIButton>().onClick, this.click);
	}

	/// <summary>
	/// Ignores both arguments and rebinds the whole message cache, one grid child per message, so
	/// each new message redraws every line.
	/// </summary>
	void showMessage(int n, object message){
		ViewTool.BindData2Childs(this.grid, null, ChatModel.Instance.GetCacheMessage().ToArray(), this.bindDataHandler);
	}

	void OnEnable(){
		showMessage(0, null);
		GlobalDispatcher.Instance.AddListener(ChatConst.NEW_MESSAGE, this.showMessage, NotifyEntry.EntryPriority.NORMAL);
	}
	void OnDisable(){
		GlobalDispatcher.Instance.RemoveListener(ChatConst.NEW_MESSAGE, this.showMessage);
	}
	
	void bindDataHandler(GameObject prefab, object data)
	{
		prefab.GetComponentInChildren<UILabel>().text = data.ToString();
	}
	
	void click()
	{
        AudioManager.PlayFirstLevelBtnAudio();
		Chat.Init();
		
		Chat.Instance().SetDynamicVisible(true);
		
		if (!string.IsNullOrEmpty(this.From))
		{
			ViewMgr.Instance.Close(this.From);
			// The callback is a single slot on Chat, so the most recent click decides which view
			// is reopened.
			Chat.CloseCallBack = this.onChatClose;
		}
	}
	
	void onChatClose()
	{
		if (!string.IsNullOrEmpty(this.From))
		{
			ViewMgr.Instance.Open(this.From);
		}
	}
}
