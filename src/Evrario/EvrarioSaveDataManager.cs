using Core.Utils;

namespace Evrario
{
    /// <summary>
    /// The save data manager that Evrario projects derive their own from.
    /// </summary>
    public class EvrarioSaveDataManager : SaveDataManager
    {
    }
}
