using System.Xml.Linq;

namespace Outlook.WorkItems.Extension.Managers
{
    /// <summary>
    /// An action that is saved with a link and run on an Outlook item or folder.
    /// </summary>
    public interface IAction<T>
    {
        XNode SerializeAction();

        void DeserializeAction(XElement action);

        void DoAction(T item);
    }
}
