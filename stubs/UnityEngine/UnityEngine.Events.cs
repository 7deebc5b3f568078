// Stands in for the Unity engine's events namespace, which a script names in a using.
namespace UnityEngine.Events
{
    public class UnityEvent { }
}
