/*
 * Integer ids for global notifications, each the hash of a fixed string; VIEW_NOTIFY_REFRESH is
 * dispatched when city entry finishes.
 */
namespace Sword
{
	public class GlobalNotifyName
	{
		public static readonly int APPLICATION_QUIT = "application_quit".GetHashCode();
	    public static readonly int VIEW_NOTIFY_SWITCH = "view_notify_switch".GetHashCode();	//界面通知系统，开关变化通知
	    public static readonly int VIEW_NOTIFY_REFRESH = "view_notify_refresh".GetHashCode();	//界面通知系统，界面刷新通知
	    public static readonly int VIEW_OPEN = "view_open".GetHashCode();	//界面打开
	}
}
