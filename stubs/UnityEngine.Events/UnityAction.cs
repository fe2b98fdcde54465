// Stand-in for the engine's UnityEngine.Events.UnityAction delegates (not the engine's code): the arities the game's scripts use.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
