/*
 * At start-up, puts one default variant of each named shader into a new shader variant collection,
 * warms it up so the shaders are compiled before play, then destroys its own GameObject.
 */
using UnityEngine;

/// <summary>
/// 材质变量即将（预生产）但未实际着色器编译为加载的数据
/// </summary>
public class ShaderLoader : MonoBehaviour
{

    public string[] shaderList;  //着色器列表
    // Use this for initialization
    void Start()
    {
        WarmUpMyShaders(); //着色器生成
        Destroy(gameObject);  //摧毁着色器加载进程
    }

    // Update is called once per frame
    void Update()
    {

    }

    void WarmUpMyShaders()
    {
        ShaderVariantCollection SVC = new ShaderVariantCollection();
        foreach (string item in shaderList)
        {
            ShaderVariantCollection.ShaderVariant SV;
            SV = new ShaderVariantCollection.ShaderVariant();
            SV.shader = Shader.Find(item);
            SVC.Add(SV);
        }
        // Each entry has only its shader set, so only the default variant of each shader is
        // compiled.
        if (!SVC.isWarmedUp)
        {
            SVC.WarmUp(); //编译材质变量在内存，当它将改变帧速率时，触发
        }
    }
}
