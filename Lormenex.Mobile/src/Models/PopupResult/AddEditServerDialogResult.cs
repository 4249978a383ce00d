/*
 * Immutable result of the add/edit server dialog: the entered name and address, plus an IsEditable
 * flag that is true when omitted.
 */
namespace Lormenex.Mobile.Models.PopupResult
{
    public class AddEditServerDialogResult
    {
        public string ServerName { get; private set; }

        public string ServerAddress { get; private set; }

        public bool IsEditable { get; private set; }

        public AddEditServerDialogResult(string serverName, string serverAddress, bool isEditable = true)
        {
            ServerName = serverName;
            ServerAddress = serverAddress;
            IsEditable = isEditable;
        }
    }
}
