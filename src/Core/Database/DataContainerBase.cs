/*
 * Empty ScriptableObject base for the data assets that item entries return from DataContainer.
 */
using UnityEngine;

namespace Core.Database
{
    public class DataContainerBase : ScriptableObject { }
}
