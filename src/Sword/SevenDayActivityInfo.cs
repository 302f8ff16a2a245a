/*
 * Seven-day activity entry carrying an enabled flag, unfinished count, current day and instruction
 * text; its new-count logic is inherited unchanged.
 */
namespace Sword
{
    public class SevenDayActivityInfo : ActivityInfo
    {
        public bool IsEnable;
        public int UnFinish;
        public int CurrentDay;
        public string Instruction;

        public SevenDayActivityInfo(string id)
            : base(id)
        {
        }

        public override int GetNewCount()
        {
            return base.GetNewCount();
        }
    }
}
