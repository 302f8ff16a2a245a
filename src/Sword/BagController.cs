/*
 * Network controller for the bag, registered under the key "Bag". The constructor subscribes
 * handlers to server notifications 2311 to 2315: full bag data, incremental bag updates, prop-use
 * results, the buff list and purchase results. Each handler unwraps its payload through Util.Res,
 * pushes it into BagModel or BuffModel, then dispatches a view refresh or a props-update
 * notification. The static Req methods send outgoing calls, and ReqPropsBuy first asks the player
 * to confirm the price. showUseTip builds the post-use message from the item's config, choosing
 * the format by cueType.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace Sword
{
    class BagController : Controller
    {
        public BagController()
        {
            // Maps resource keys in an item's addFixedResoure to display names for showUseTip case
            // 3. A key missing here makes that lookup throw.
            ResNameDic.Add("cash", "水晶");
            ResNameDic.Add("mine", "天然气");
            ResNameDic.Add("dark", "暗物质");

            // The key is set to the same constant that Instance passes to GetCtrl.
            key = name;

            NetDispatcher.Instance.AddListener(2311, setBagData, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(2312, updateBagDate, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(2313, usePropsBack, NotifyEntry.EntryPriority.NORMAL);
            NetDispatcher.Instance.AddListener(2314, setBuffData, NotifyEntry.EntryPriority.NORMAL);

            // 2315 is also the number ReqPropsBuy sends through Util.Req, so purchase replies
            // arrive at buyBagProps.
            NetDispatcher.Instance.AddListener(2315, buyBagProps, NotifyEntry.EntryPriority.NORMAL);
        }

        private const string name = "Bag";

        public static BagController Instance { get { return GetCtrl(name) as BagController; } }


        private Dictionary<object, object> ResNameDic = new Dictionary<object, object>();

        #region net
        private void setBagData(int notifyName, object json)
        {
            Util.Res(
                delegate(List<object> data)
                {
                    // A full snapshot replaces the model's list, then every view is told to
                    // refresh.
                    Singleton<BagModel>.Instance.GetBagData(data[0]);
                    GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
                },
                json
            );
        }

        private void updateBagDate(int notifyName, object json)
        {
            Util.Res(
                delegate(List<object> data)
                {
                    // The diff is applied by BagModel, followed by the same refresh as a full
                    // load.
                    Singleton<BagModel>.Instance.UpdateBagData(data[0]);
                    GlobalDispatcher.Instance.Dispatch(GlobalNotifyName.VIEW_NOTIFY_REFRESH, null);
                },
                json
            );
        }

        private void usePropsBack(int notifyName, object json)
        {
            Util.Res(
                delegate(List<object> data)
                {
                    // A first element of 0 stops here, with no tip, UI update or notification.
                    if (Util.ToInt(data[0]) == 0)
                    {
                        return;
                    }

                    // data[1] is the used item's id and data[2] is the number used.
                    Dictionary<object, object> prop = SingletonConfig<BagConfig>.Instance.GetPropConfig(data[1].ToString());
                    int count = Util.ToInt(data[2]);
                    showUseTip(prop, count);
                    updateOtherUI(prop);

                    // The notification carries the item id so listeners can update just that prop.
                    GlobalDispatcher.Instance.Dispatch(BagModel.NotifyUpdateProps, data[1]);
                },
                json
            );
        }

        private void setBuffData(int notifyName, object json)
        {
            Util.Res(
                delegate(List<object> data)
                {
                    // Hands the buff list to BuffModel, which replaces all stored buffs. No
                    // refresh is dispatched here.
                    Singleton<BuffModel>.Instance.GetBuffData(data[0]);
                },
                json
            );
        }

        private void buyBagProps(int keyk, object json)
        {
            Util.Res(
                delegate(List<object> list)
                {
                    // Only a flag of 1 counts as success. The tip is shown either way, but the
                    // props-update notification is sent only on success.
                    bool isSuccess = Util.ToInt(list[0]) == 1;
                    string id = list[1].ToString();
                    TinyTip.ShowTips(string.Format("购买[ff0000]{0}[-]{1}", Singleton<BagModel>.Instance.GetPropsById(id).Name, isSuccess ? "成功" : "失败"));

                    if (isSuccess)
                    {
                        GlobalDispatcher.Instance.Dispatch(BagModel.NotifyUpdateProps, id);
                    }
                },
                 json);
        }

        #endregion


        #region req
        public static void ReqBagData()
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_GET_BAG, null);
        }

        public static void ReqBagUpdate()
        {
            TcpRpc.Call(RpcDispatch.RPC_SERVER_UPDATE_BAG, null);
        }

        public static void ReqPropUse(string id, int num, params string[] param)
        {
            // num is sent as a long, and the extra params are appended as one nested list, giving
            // [id, num, [params]]. With no params the nested list is empty.
            List<object> lst = new List<object> { id, (long)num };
            List<object> paramList = new List<object>(param);

            lst.Add(paramList);

            TcpRpc.Call(RpcDispatch.RPC_SERVER_USE_PROP, lst);
        }

        public static void ReqPropsBuy(string id, int num)
        {
            PropsInfo info = Singleton<BagModel>.Instance.GetPropsById(id);

            AlertDialog.ShowConfirm(delegate
            {
                // The gold check runs inside the confirm callback. If gold is short, a tip is
                // shown and nothing is sent.
                if (info.Price > Singleton<RoleModel>.Instance.RoleInfo.Gold)
                {
                    TinyTip.ShowTips("军费不足。");
                    return;
                }

                Util.Req(2315, id, num);
            },
                string.Format("是否要花费[ff0000]{0}[-]军费购买一个[00ff00]{1}[-]?", info.Price, info.Name)
            );
        }
        #endregion

        #region other method

        private void showUseTip(Dictionary<object, object> prop, int count)
        {
            string name = prop["name"].ToString();
            int cueType = Util.ToInt(prop["cueType"]);
            string tip = prop["tipText"].ToString();
            string str = string.Empty;

            // cueType 1 shows tipText as is. Type 2 lists fixed items, type 3 lists fixed
            // resources, and both insert the list into tipText's {0}. Type 4 appends the count to
            // tipText. Any other value shows a generic used-name-times-count line.
            switch (cueType)
            {
                case 1:
                    str = tip;
                    break;
                case 2:
                    Dictionary<object, object> addFixedItem = prop["addFixedItem"] as Dictionary<object, object>;
                    StringBuilder sb1 = new StringBuilder();

                    foreach (KeyValuePair<object, object> item in addFixedItem)
                    {
                        Dictionary<object, object> prop1 = SingletonConfig<BagConfig>.Instance.GetPropConfig(item.Key.ToString());
                        // Per-unit amounts are multiplied by the count used. For example, a value
                        // of 5 with a count of 3 gives the item name followed by "X15".
                        string str1 = string.Format("{0}X{1}", prop1["name"].ToString(), Util.ToInt(item.Value) * count);

                        sb1.Append(str1);
                        // The separator goes between entries only; each key is compared with the
                        // last key of the dictionary.
                        if (item.Key != addFixedItem.Keys.Last())
                        {
                            sb1.Append("、\n");
                        }
                    }

                    str = string.Format(tip, sb1);
                    break;
                case 3:
                    Dictionary<object, object> dic1 = prop["addFixedResoure"] as Dictionary<object, object>;
                    StringBuilder sb2 = new StringBuilder();
                    foreach (KeyValuePair<object, object> item in dic1)
                    {
                        // Resource amounts are per unit and are not multiplied by the count.
                        string str2 = string.Format("{0}{1} ", ResNameDic[item.Key].ToString(), item.Value.ToString());
                        sb2.Append(str2);
                    }
                    // The count is appended once after all resources. For example, two resources
                    // used three times end with "  X3".
                    sb2.Append(string.Format("  X{0}", count));

                    str = string.Format(tip, sb2);
                    break;
                case 4:
                    str = string.Format("{0}  X{1}", tip, count);
                    break;
                default:
                    str = string.Format("已使用 {0}X{1}", name, count);
                    break;
            }
            TinyTip.Instance().SetTip(str);
        }

        private void updateOtherUI(Dictionary<object, object> prop)
        {
            int type = Util.ToInt(prop["type"]);
            // Item types 6 to 9 and 13 to 15 refresh the building speed-up props. Any other type
            // triggers no extra UI update.
            switch (type)
            {
                case 6:
                case 7:
                case 8:
                case 9:
                case 13:
                case 14:
                case 15:
                    BuildingSpeedUp.UpdateSpeedUpProp();
                    break;
                default:
                    break;
            }
        }

        #endregion
    }
}
