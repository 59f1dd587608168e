/*
 * Holds a loaded model's object, placement values and the assets created for it, and frees them.
 * destroy removes the animation clips and component, then the object, then every mesh, material,
 * texture and cubemap in its lists, and finally unloads unused assets and forces a collection.
 */
using UnityEngine;
using System.Collections;
public class ModelData {
    public GameObject target { get; set; }
    public string objName { get; set; }
    public string objPath { get; set; }
    public string animName { get; set; }
    public bool loop { get; set; }
    public float scale { get; set; }
    public float px { get; set; }
    public float py { get; set; }
    public float pz { get; set; }
    public float rx { get; set; }
    public float ry { get; set; }
    public float rz { get; set; }

    public string[] animationName { get; set; }
    public ArrayList Animations { get; set; }
    public ArrayList Materials { get; set; }
    public ArrayList Textures { get; set; }
    public ArrayList TexturesName { get; set; }
    public ArrayList Cubes { get; set; }
    public ArrayList CubesName { get; set; }
    public ArrayList Meshs { get; set; }


    public void destroy() {
        // destroyAni reads components from target, so it must run before target is destroyed.
        if (target)
            destroyAni ();

        if(target)
        Object.Destroy (target);

        // Meshs, Materials, Textures and Cubes are iterated without null checks, so all four must
        // be assigned, even if empty.
        foreach(Mesh mesh in Meshs) {
            Object.Destroy(mesh);
        }
        foreach(Material material in Materials) {
            Object.Destroy(material);
        }
        foreach(Texture2D texture in Textures) {
            Object.Destroy(texture);
        }
        foreach(Cubemap cube in Cubes) {
            Object.Destroy(cube);
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect ();
    }

    /// <summary>
    /// When an Animation component exists, animationName must be assigned; each named clip is
    /// destroyed before the component.
    /// </summary>
    public void destroyAni() {
        Animation ani =  target.GetComponent<Animation> ();
        if (ani) {
            for(int i = 0; i < animationName.Length; i++) {
                AnimationClip clip = ani.GetClip(animationName[i]);
                Object.Destroy(clip);
            }
            Object.Destroy(ani);
        }
    }
};
