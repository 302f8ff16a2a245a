using UnityEngine;

namespace DynamicTable
{
	/// <summary>
	/// 再包一层，用于在dynamic table里面用于展示数据的自定义控制逻辑，以便与model数据和别的自定义脚本绑定
	/// </summary>
	[RequireComponent(typeof(DynamicTable))]
	public abstract class DynamicTableController : MonoBehaviour
	{

		/// <summary>
		/// Set once in Awake from the required sibling component; every wrapper below forwards to
		/// it, so none may be called before Awake has run.
		/// </summary>
		private DynamicTable table;

		/// <summary>
		/// 属性
		/// </summary>
		public DynamicTable dynamicTable { get { return table; } }

		#region mono

		/// <summary>
		/// Subclasses overriding Awake must call the base version, or the table stays null and no
		/// callbacks are registered.
		/// </summary>
		public virtual void Awake()
		{
			this.table = GetComponent<DynamicTable>();

			// The same method groups are passed again in OnDestroy so the table can match and drop
			// them.
			table.AddListenerOnShowItem(OnShowItem);

			// 显示Extra
			table.AddListenerOnShowExtra(OnShowExtra);

			// 隐藏Extra
			table.AddListenerOnHideExtra(OnHideExtra);

			// Table事件
			table.AddListenerOnTop(OnTop);
			table.AddListenerOnBottom(OnBottom);
		}

		/// <summary>
		/// Subclasses overriding OnDestroy must call the base version, or the table keeps
		/// references to this destroyed controller.
		/// </summary>
		public virtual void OnDestroy()
		{
			table.RemoveListenerOnShowItem(OnShowItem);
			table.RemoveListenerOnShowExtra(OnShowExtra);
			table.RemoveListenerOnHideExtra(OnHideExtra);
			table.RemoveListenerOnTop(OnTop);
			table.RemoveListenerOnBottom(OnBottom);
		}

		#endregion

		#region abstract
		/// <summary>
		/// 显示Item的回调接口
		/// </summary>
		/// <param name="itemGo">Item go.</param>
		/// <param name="index">Item data index.</param>
		public abstract void OnShowItem(GameObject itemGo, int index);

		/// <summary>
		/// 显示Extra的回调接口
		/// </summary>
		/// <param name="extraGo">Extra go.</param>
		/// <param name="itemIndex">extra所属的item的数据index.</param>
		public abstract void OnShowExtra(GameObject extraGo, int itemIndex);

		/// <summary>
		/// 隐藏Extra的回调接口
		/// </summary>
		/// <param name="extraGo">Extra go.</param>
		public abstract void OnHideExtra(GameObject extraGo);

		/// <summary>
		/// 滑到Top时的回调接口
		/// </summary>
		public abstract void OnTop();

		/// <summary>
		/// 滑到Bottom时的回调接口
		/// </summary>
		public abstract void OnBottom();

		#endregion

		#region funcs
		/// <summary>
		/// 重置，恢复到最初，常用于切分页等
		/// </summary>
		/// <param name="dataLength">Data length.</param>
		public void Reset(int dataLength)
		{
			table.Reset(dataLength);
		}

		/// <summary>
		/// 更新Table的数据
		/// </summary>
		/// <param name="dataLength">Data length.</param>
		public void UpdateValue(int dataLength)
		{
			table.UpdateValue(dataLength);
		}

		/// <summary>
		/// 显示Extra界面
		/// </summary>
		/// <param name="itemIndex">Item index.</param>
		public void ShowExtra(int itemIndex)
		{
			table.ShowExtra(itemIndex);
		}

		/// <summary>
		/// 隐藏当前显示的Extra界面
		/// 参数必选为哪个Extra实在不好表达，
		/// Item极有可能复用外加index跳变，
		/// 而且外层调用的地方往往都是那种不大关心指定内容的需求：任意隐藏
		/// </summary>
		public void HideExtra()
		{
			table.HideExtra();
		}

		#endregion
	}
}
