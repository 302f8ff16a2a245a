/*
 * Fills one row of a rank list, either a player rank or an alliance rank, and binds the row's
 * visit button to a click handler that carries that row's id. The button's full hierarchy path is
 * kept in path so ComDestory can unregister the click event. A row that never received data has an
 * empty path and unregisters nothing. The click handlers are static and get the id only through
 * the registered argument.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Sword
{
	class RankItem : ComCacheObject
	{
		private string path = string.Empty;

		public RankItem()
		{
		}

		public override void ComStart()
		{
		}

		public override void ComEnable()
		{
		}

		public override void ComDisable()
		{
		}

		public override void ComDestory()
		{
			if(!string.IsNullOrEmpty(path))
			{
				UIEventManager.UnRegistClickEvent(path);
			}
		}

		public void SetData(MilitaryRank miliRank, int idx)
		{
			GameObject obj = GetObject("rankIcon");
			// Only ranks up to 3 show the icon, and the sprite is named from the rank; for
			// example, idx 2 uses num_2. There is no lower-bound check.
			if (idx <= 3)
			{
				obj.GetComponent<UISprite>().spriteName = "num_" + idx;
				obj.SetActive(true);
			}
			else 
			{
				obj.SetActive(false);
			}
			// The labels are found by child name on each call. If a child is missing, Find returns
			// null and the GetComponent call throws.
			base.gameObject.transform.Find("Label0").GetComponent<UILabel>().text = idx + "";
			base.gameObject.transform.Find("Label1").GetComponent<UILabel>().text = miliRank.nickName;
			base.gameObject.transform.Find("Label2").GetComponent<UILabel>().text = RankInfo.GetNameByJungong(miliRank.jungong);
			base.gameObject.transform.Find("Label3").GetComponent<UILabel>().text = UtilMath.FormatScience(miliRank.jungong);
			path = UtilUnity.GetFullPath(base.gameObject.transform.Find("VisitBtn"));
			UIEventManager.RegisterClickEvent(path, OnVisitCastleBtnClicked, miliRank.uid);
		}
		private static void OnVisitCastleBtnClicked(object args)
		{
			// The argument is the uid registered in SetData and must be a string, or the cast
			// throws.
			string uid = (string)args;
			UtilLog.LogNormal("OnVisitCastleBtnClicked, uid is :\t" + uid);
			VisitCtrl.ServerVisitHome(uid);
		}

		public void SetDataAllianceItem(AllianceRank allRank, int idx)
		{
			GameObject obj = GetObject("rankIcon");
			if (idx <= 3)
			{
				obj.GetComponent<UISprite>().spriteName = "num_" + idx;
				obj.SetActive(true);
			}
			else 
			{
				obj.SetActive(false);
			}
			base.gameObject.transform.Find("Label0").GetComponent<UILabel>().text = idx + "";
			base.gameObject.transform.Find("Label1").GetComponent<UILabel>().text = allRank.allianceName;
			base.gameObject.transform.Find("Label2").GetComponent<UILabel>().text = allRank.level + "";
			base.gameObject.transform.Find("Label3").GetComponent<UILabel>().text = allRank.memCount + "";
			base.gameObject.transform.Find("Label4").GetComponent<UILabel>().text = UtilMath.FormatScience(allRank.totalKuake);
			path = UtilUnity.GetFullPath(base.gameObject.transform.Find("VisitBtn"));
			UIEventManager.RegisterClickEvent(path, OnVisitAllianceBtnClicked, allRank.allianceId);
		}

		private static void OnVisitAllianceBtnClicked(object allianceId)
		{
			string id = (string)allianceId;
			UtilLog.LogNormal("OnVisitAllianceBtnClicked,allianceId is :\t " + id);
			List<object> obj = new List<object>();
			obj.Add(id);
			TcpRpc.Call(RpcDispatch.RPC_SERVER_ALLIANCE_VIEW_BY_AID, obj);
		}
	}
}
