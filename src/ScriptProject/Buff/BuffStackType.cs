/*
 * Buff stacking modes; kValue_none is zero and the others follow as one to three.
 */
namespace ScriptProject.Buff
{
    public enum BuffStackType
    {
        kValue_none,
        KValue_normalstack,
        KValue_scenestack,
        KValue_gamestack,
    }
}
