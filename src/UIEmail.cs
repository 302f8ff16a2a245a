/// <summary>
/// Names the hierarchy paths of the email panel: its close and category buttons, the inbox and
/// battle-report scroll lists, the feedback form, and the read view with its attachment grid. Paths
/// are built by chaining a parent path, "/" and a child name, so the inbox item resolves to
/// "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel/Email/CenterPanel/EmailInbox/ScrollParent/EmailItem".
/// The static constructor registers the clickable buttons against Email, EmailFeedback and
/// EmailRead handlers in clickEventTable.
/// </summary>
public class UIEmail
{
	/// <summary>
	/// Every path in this class descends from this root, so moving the email panel to another
	/// parent needs a change only here.
	/// </summary>
	public const  string 		ROOT_EMAIL_PATH = "/ALL_UI/UIRoot/Camera/Stretch/StretchPanel";
	
	public const  string 		NAME_EMAIL_PANEL						= "Email";
	public const  string 		PATH_EMAIL_PANEL						= ROOT_EMAIL_PATH 				+ "/" 	+ NAME_EMAIL_PANEL;
	
	public const  string 		NAME_EMAIL_CLOSE_BT						= "CloseBtn";
	public const  string 		PATH_EMAIL_CLOSE_BT						= PATH_EMAIL_PANEL 				+ "/" 	+ NAME_EMAIL_CLOSE_BT;
	
	/// <summary>
	/// The contact, inbox and report buttons sit under this group node, one level deeper than the
	/// close button.
	/// </summary>
	public const  string 		NAME_EMAIL_CLASSES						= "ClassesBtns";
	public const  string 		PATH_EMAIL_CLASSES						= PATH_EMAIL_PANEL 				+ "/" 	+ NAME_EMAIL_CLASSES;
	public const  string 		NAME_EMAIL_CONTACT_BT					= "ContactBtn";
	public const  string 		PATH_EMAIL_CONTACT_BT					= PATH_EMAIL_CLASSES 			+ "/" 	+ NAME_EMAIL_CONTACT_BT;
	public const  string 		NAME_EMAIL_INBOX_BT						= "InboxBtn";
	public const  string 		PATH_EMAIL_INBOX_BT						= PATH_EMAIL_CLASSES 			+ "/" 	+ NAME_EMAIL_INBOX_BT;
	public const  string 		NAME_EMAIL_REPORT_BT					= "ReportBtn";
	public const  string 		PATH_EMAIL_REPORT_BT					= PATH_EMAIL_CLASSES 			+ "/" 	+ NAME_EMAIL_REPORT_BT;
	
	public const  string 		NAME_EMAIL_CENTER_PANEL					= "CenterPanel";
	public const  string 		PATH_EMAIL_CENTER_PANEL					= PATH_EMAIL_PANEL 				+ "/" 	+ NAME_EMAIL_CENTER_PANEL;
	
	public const  string 		NAME_EMAILINBOX_LIST_NODE				= "EmailInbox";
	public const  string 		PATH_EMAILINBOX_LIST_NODE				= PATH_EMAIL_CENTER_PANEL 		+ "/" 	+ NAME_EMAILINBOX_LIST_NODE;
	public const  string 		NAME_EMAILINBOX_LIST_CAMERA				= "ScrollCamera";
	public const  string 		PATH_EMAILINBOX_LIST_CAMERA				= PATH_EMAILINBOX_LIST_NODE 	+ "/" 	+ NAME_EMAILINBOX_LIST_CAMERA;
	public const  string 		NAME_EMAILINBOX_LIST_PARENT				= "ScrollParent";
	public const  string 		PATH_EMAILINBOX_LIST_PARENT				= PATH_EMAILINBOX_LIST_NODE 	+ "/" 	+ NAME_EMAILINBOX_LIST_PARENT;
	public const  string 		NAME_EMAILINBOX_LIST_ITEM				= "EmailItem";
	public const  string 		PATH_EMAILINBOX_LIST_ITEM				= PATH_EMAILINBOX_LIST_PARENT 	+ "/" 	+ NAME_EMAILINBOX_LIST_ITEM;
	
	public const  string 		NAME_EMAILREPORT_LIST_NODE				= "EmailReport";
	public const  string 		PATH_EMAILREPORT_LIST_NODE				= PATH_EMAIL_CENTER_PANEL 		+ "/" 	+ NAME_EMAILREPORT_LIST_NODE;
	/// <summary>
	/// This is the same child name as the inbox list's camera; the two stay distinct only through
	/// their EmailInbox and EmailReport parents.
	/// </summary>
	public const  string 		NAME_EMAILREPORT_LIST_CAMERA			= "ScrollCamera";					  
	public const  string 		PATH_EMAILREPORT_LIST_CAMERA			= PATH_EMAILREPORT_LIST_NODE 	+ "/" 	+ NAME_EMAILREPORT_LIST_CAMERA;
	public const  string 		NAME_EMAILREPORT_LIST_PARENT			= "ScrollParent";
	public const  string 		PATH_EMAILREPORT_LIST_PARENT			= PATH_EMAILREPORT_LIST_NODE 	+ "/" 	+ NAME_EMAILREPORT_LIST_PARENT;
	/// <summary>
	/// This is a third child of the report list, beside the camera and scroll parent; the inbox
	/// list has no such node.
	/// </summary>
	public const  string 		NAME_EMAILREPORT_LIST_SWITCH			= "ScrollSwitch";		
	public const  string 		PATH_EMAILREPORT_LIST_SWITCH			= PATH_EMAILREPORT_LIST_NODE 	+ "/" 	+ NAME_EMAILREPORT_LIST_SWITCH;
	public const  string 		NAME_EMAILREPORT_LIST_ITEM				= "BattleReportItem";
	public const  string 		PATH_EMAILREPORT_LIST_ITEM				= PATH_EMAILREPORT_LIST_PARENT 	+ "/" 	+ NAME_EMAILREPORT_LIST_ITEM;
	/// <summary>
	/// Nested under the report item, this sits four levels below CenterPanel:
	/// EmailReport/ScrollParent/BattleReportItem/BattleReportSoliderIcon.
	/// </summary>
	public const  string 		NAME_EMAILREPORT_LIST_ITEM_SOLIDER		= "BattleReportSoliderIcon";
	public const  string 		PATH_EMAILREPORT_LIST_ITEM_SOLIDER		= PATH_EMAILREPORT_LIST_ITEM  	+ "/" 	+ NAME_EMAILREPORT_LIST_ITEM_SOLIDER;
	
	public const  string 		NAME_EMAIL_FEEDBACK						= "Feedback";
	public const  string 		PATH_EMAIL_FEEDBACK						= PATH_EMAIL_CENTER_PANEL 		+ "/" 	+ NAME_EMAIL_FEEDBACK;
	public const  string 		NAME_EMAIL_FEEDBACK_CONTENT				= "Content";
	public const  string 		PATH_EMAIL_FEEDBACK_CONTENT				= PATH_EMAIL_FEEDBACK 			+ "/" 	+ NAME_EMAIL_FEEDBACK_CONTENT;
	public const  string 		NAME_EMAIL_FEEDBACK_TYPE				= "MailType";
	public const  string 		PATH_EMAIL_FEEDBACK_TYPE				= PATH_EMAIL_FEEDBACK 			+ "/" 	+ NAME_EMAIL_FEEDBACK_TYPE;
	public const  string 		NAME_EMAIL_FEEDBACK_BT					= "Reply";
	public const  string 		PATH_EMAIL_FEEDBACK_BT					= PATH_EMAIL_FEEDBACK 			+ "/" 	+ NAME_EMAIL_FEEDBACK_BT;
	/// <summary>
	/// The feedback and read views both name their back button "Back". The full paths
	/// ".../Feedback/Back" and ".../EmailRead/Back" keep the two handler keys apart.
	/// </summary>
	public const  string 		NAME_EMAIL_FEEDBACK_BACK_BT				= "Back";
	public const  string 		PATH_EMAIL_FEEDBACK_BACK_BT				= PATH_EMAIL_FEEDBACK 			+ "/" 	+ NAME_EMAIL_FEEDBACK_BACK_BT;
	public const  string 		NAME_EMAIL_FEEDBACK_TIME				= "NowTime";
	public const  string 		PATH_EMAIL_FEEDBACK_TIME				= PATH_EMAIL_FEEDBACK 			+ "/" 	+ NAME_EMAIL_FEEDBACK_TIME;
	

	/// <summary>
	/// These are bare names with no PATH_ counterpart; their values match the item names used in
	/// the report and inbox lists above.
	/// </summary>
	public const  string 		NAME_EMAIL_REPORT_ITEM					= "BattleReportItem";

	public const  string 		NAME_EMAIL_ITEM							= "EmailItem";
	
	public const  string 		NAME_EMAIL_READ							= "EmailRead";
	public const  string 		PATH_EMAIL_READ							= PATH_EMAIL_CENTER_PANEL 		+ "/" 	+ NAME_EMAIL_READ;
	public const  string 		NAME_EMAIL_READ_BACK_BT					= "Back";
	public const  string 		PATH_EMAIL_READ_BACK_BT					= PATH_EMAIL_READ 				+ "/" 	+ NAME_EMAIL_READ_BACK_BT;
	public const  string 		NAME_EMAIL_READ_GET_BT					= "GetBt";
	public const  string 		PATH_EMAIL_READ_GET_BT					= PATH_EMAIL_READ 				+ "/" 	+ NAME_EMAIL_READ_GET_BT;
	
	public const  string 		NAME_EMAIL_READ_GRID					= "GridList";
	public const  string 		PATH_EMAIL_READ_GRID					= PATH_EMAIL_READ 				+ "/" 	+ NAME_EMAIL_READ_GRID;
	/// <summary>
	/// The read view's grid reuses the ScrollParent and ScrollCamera names of the lists, and is
	/// told apart only by its GridList parent.
	/// </summary>
	public const  string 		NAME_EMAIL_READ_GRID_SCROLL				= "ScrollParent";
	public const  string 		PATH_EMAIL_READ_GRID_SCROLL				= PATH_EMAIL_READ_GRID 			+ "/" 	+ NAME_EMAIL_READ_GRID_SCROLL;
	public const  string 		NAME_EMAIL_READ_GRID_SCROLLCAMERA		= "ScrollCamera";
	public const  string 		PATH_EMAIL_READ_GRID_SCROLLCAMERA		= PATH_EMAIL_READ_GRID 			+ "/" 	+ NAME_EMAIL_READ_GRID_SCROLLCAMERA;
	
	/// <summary>
	/// Attachment entries live under the grid's scroll parent, three levels below EmailRead.
	/// </summary>
	public const  string 		NAME_EMAIL_ACCESSORY_ITEM				= "EmailAccessory";
	public const  string 		PATH_EMAIL_ACCESSORY_ITEM				= PATH_EMAIL_READ_GRID_SCROLL 	+ "/" 	+ NAME_EMAIL_ACCESSORY_ITEM;


	/// <summary>
	/// Maps each button path to its UIStaticEvent.EventHandler and is built once in the static
	/// constructor below.
	/// </summary>
	public static System.Collections.Hashtable clickEventTable;
	static UIEmail()
	{
		// Eight buttons are bound here; list items, inputs and the feedback type have paths but no
		// entry. Hashtable.Add would throw if two of these keys were equal.
		clickEventTable = new System.Collections.Hashtable();
		clickEventTable.Add (PATH_EMAIL_CLOSE_BT, 				new UIStaticEvent.EventHandler (Email.OnCloseBtOnClick));
		clickEventTable.Add (PATH_EMAIL_CONTACT_BT, 			new UIStaticEvent.EventHandler (Email.OnClickContactBt));
		clickEventTable.Add (PATH_EMAIL_INBOX_BT, 				new UIStaticEvent.EventHandler (Email.OnClickInboxBt));
		clickEventTable.Add (PATH_EMAIL_REPORT_BT, 				new UIStaticEvent.EventHandler (Email.OnClickReportBt));
		clickEventTable.Add (PATH_EMAIL_FEEDBACK_BT, 			new UIStaticEvent.EventHandler (EmailFeedback.OnReply));
		clickEventTable.Add (PATH_EMAIL_FEEDBACK_BACK_BT, 		new UIStaticEvent.EventHandler (EmailFeedback.OnBack));
		clickEventTable.Add (PATH_EMAIL_READ_BACK_BT, 			new UIStaticEvent.EventHandler (EmailRead.OnBackClick));
		clickEventTable.Add (PATH_EMAIL_READ_GET_BT, 			new UIStaticEvent.EventHandler (EmailRead.OnGetAllAccessoryClick));
    }
}
