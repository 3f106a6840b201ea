using System;
using Evrario;

namespace LanneVik
{
    [Serializable]
    public class Inventory : ServerObjectDocument
    {
    }
}
