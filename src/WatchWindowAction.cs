/*
 * Filter action that passes each matched message to the main form's watch window through
 * SetFoundData, ignoring device name and timestamp.
 */
namespace SelveDor
{
    public class WatchWindowAction : FilterAction
    {

        public WatchWindowAction()
        {
            mainForm = MainForm.GetInstance();
        }

        public override void DoAction(string devicename, string message, ulong timestamp)
        {
            mainForm.WatchWindowInstance.SetFoundData(message);
        }
    }
}
