using EnvDTE;
using EnvDTE80;

namespace HTML11
{
    //
    // CommandEventsListener
    //
    // Raises SaveAll after Visual Studio's File.SaveAll command has run
    //
    public class CommandEventsListener
    {
        public delegate void EventHandler();
        public event EventHandler SaveAll;

        //
        // Construct
        //
        public CommandEventsListener(DTE2 dte)
        {
            // The events objects are kept in fields, or their subscriptions end when they are collected
            Command saveAll = ((Commands2)dte.Commands).Item("File.SaveAll");
            saveAllGuid = saveAll.Guid;
            saveAllID = saveAll.ID;
            events = dte.Events;
            saveAllEvents = events.get_CommandEvents(saveAllGuid, saveAllID);
            saveAllEvents.AfterExecute += OnAfterExecute;
        }

        //
        // Unsubscribe
        //
        public void Close()
        {
            saveAllEvents.AfterExecute -= OnAfterExecute;
        }

        //
        // Handle a command that has run
        //
        private void OnAfterExecute(string Guid, int ID, object CustomIn, object CustomOut)
        {
            if (Guid == saveAllGuid && ID == saveAllID)
            {
                SaveAll?.Invoke();
            }
        }

        // Locals
        string saveAllGuid;
        int saveAllID;
        Events events;
        CommandEvents saveAllEvents;
    }
}
