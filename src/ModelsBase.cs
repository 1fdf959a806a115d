/*
 * An empty base class that ReNameModels and UserBaseModels derive from.
 */
using UnityEngine;

public class ModelsBase
{
    public ModelsBase()
    {
    }
}
