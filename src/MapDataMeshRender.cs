/*
 * At Start, replaces shaders on the assigned renderers' materials by name, swapping
 * Mobile/Diffuse, Diffuse and LightMap/Alpha for the shaders found at the matching
 * Define.SHADER_PATH paths; materials with any other shader are left unchanged.
 */
using UnityEngine;

public class MapDataMeshRender : MonoBehaviour
{
    public MeshRenderer[] MeshRen;

    private void Start()
    {
        SetShader();
    }

    void SetShader()
    {
        for (int i = 0; i < MeshRen.Length; i++)
        {
            // Reading .material or .materials gives the renderer its own material instances, so
            // shared material assets are not changed. A renderer with zero materials falls to the
            // else branch, whose loop then runs zero times.
            if (MeshRen[i].materials.Length == 1)
            {
                if (MeshRen[i].material.shader.name == "Mobile/Diffuse")
                {
                    MeshRen[i].material.shader = Shader.Find(Define.SHADER_PATH.MobileDiffuse);
                }
                else if (MeshRen[i].material.shader.name == "Diffuse")
                {
                    MeshRen[i].material.shader = Shader.Find(Define.SHADER_PATH.Diffuse);
                }
                else if (MeshRen[i].material.shader.name == "LightMap/Alpha")
                {
                    MeshRen[i].material.shader = Shader.Find(Define.SHADER_PATH.LightMapAlpha);
                }
            }
            else
            {
                for (int ix = 0; ix < MeshRen[i].materials.Length; ix++)
                {
                    if (MeshRen[i].materials[ix].shader.name == "Mobile/Diffuse")
                    {
                        MeshRen[i].materials[ix].shader = Shader.Find(Define.SHADER_PATH.MobileDiffuse);
                    }
                    else if (MeshRen[i].materials[ix].shader.name == "Diffuse")
                    {
                        MeshRen[i].materials[ix].shader = Shader.Find(Define.SHADER_PATH.Diffuse);
                    }
                    else if (MeshRen[i].materials[ix].shader.name == "LightMap/Alpha")
                    {
                        MeshRen[i].materials[ix].shader = Shader.Find(Define.SHADER_PATH.LightMapAlpha);
                    }
                }
            }
        }

    }

}
