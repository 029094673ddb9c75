/*
 * One cube of the 3D stack. DoFanSe toggles isFanSe and swaps between the black and white
 * materials, so two calls restore the original look.
 */
using UnityEngine;

public class PreCubeItem : MonoBehaviour
{
    public MeshRenderer cubeRenderer;
    public Material whiteMaterial;
    public Material blackMaterial;
    [HideInInspector]
    public bool isFanSe;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 翻色
    /// </summary>
    public void DoFanSe()
    {
        isFanSe = !isFanSe;
        if (isFanSe)
        {
            cubeRenderer.material = blackMaterial;
        }
        else
        {
            cubeRenderer.material = whiteMaterial;
        }
    }
}
