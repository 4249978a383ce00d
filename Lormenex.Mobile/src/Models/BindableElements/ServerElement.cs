/*
 * Server entry for a bindable list, keyed by name and address; name, address and the editable flag
 * are stored through the Bindable Get/Set helpers. IsSelect stores the checkbox state and then
 * notifies listeners through SelectedChanged, passing the element and the new value. Equality and
 * hashing use only name and address, so two entries with the same pair match in collections
 * whatever their flags.
 */
using Lormenex.Mobile.MAUIVM.Core;
using Lormenex.Mobile.MAUIVM.Core.BaseObjects;
using Lormenex.Mobile.MAUIVM.Interfaces;
using System;

namespace Lormenex.Mobile.Models.BindableElements
{
    /// <summary>
    /// Сущность связного сервера
    /// </summary>
    public class ServerElement : Bindable
    {
        /// <summary>
        /// Имя сервера
        /// </summary>
        public string ServerName { get => Get<string>(null); set => Set(value); }

        /// <summary>
        /// Адрес сервера
        /// </summary>
        public string ServerAddress { get => Get<string>(null); set => Set(value); }

        /// <summary>
        /// Доступно ли редактирование
        /// </summary>
        public bool IsEditable { get => Get(false); set => Set(value); }

        public ServerElement(string serverName , string serverAddress , bool isEditable = true)
        {
            ServerName = serverName;
            ServerAddress = serverAddress;
            IsEditable = isEditable;
        }
        /// <summary>
        /// Чек бокс
        /// </summary>
        public bool IsSelect
        {
            get => Get(false);
            // Set runs before the event, so handlers that read IsSelect already see the new value;
            // the event is raised on every assignment.
            set
            {
                Set(value);
                SelectedChanged?.Invoke(this , value);
            }
        }


        #region Manuals

        /// <summary>
        /// Действие после нажатия на элемент
        /// </summary>
        public event Action<ServerElement , bool> SelectedChanged;


        /// <summary>
        /// Only a ServerElement can be equal; IsEditable and IsSelect are ignored, so an edited
        /// copy still matches its original while the name and address are unchanged.
        /// </summary>
        public override bool Equals(object? other)
        {
            if(other == null) 
            {
                return false;
            }
            var other1 = other as ServerElement;
            if(other1 == null)
            {
                return false;
            }
            else if(this == other)
            {
                return true;
            }
            else if(ServerName == other1.ServerName 
                    && ServerAddress == other1.ServerAddress)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Built from the same two fields Equals compares, so equal elements always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return ServerName.GetHashCode() ^ ServerAddress.GetHashCode();
        }
        #endregion


    }
}
