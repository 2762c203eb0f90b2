// Stand-in for the engine's navigation namespace: GameRoleBehaviour names it in a using and calls
// nothing in it, so it only holds an empty agent component.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
