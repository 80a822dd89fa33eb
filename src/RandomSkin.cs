/*
 * Picks one of the assigned materials at random when the object loads and applies it to the target
 * mesh.
 */
using UnityEngine;

public class RandomSkin : MonoBehaviour
{
    public SkinnedMeshRenderer target;
    public Material[] skins;

    void Awake()
    {
        // The integer Random.Range excludes its upper bound, so any valid index can be drawn.
        int skinIndex = Random.Range(0, skins.Length);
        target.material = skins[skinIndex];
    }
}
