/*
 * Captures one frame from the attached camera to a PNG file: RenderImageForFile stores the path,
 * turns off directional-light shadows and renders, then OnPostRender writes the file, disables the
 * camera and restores hard shadows.
 */
using UnityEngine;
using mt=ZaldaLio.mt;
using System.IO;

namespace ZaldaLio
{
public class CameraRenderToPng : MonoBehaviour
{
	public Texture2D texture;
	public Camera cam;
    public int sz;
    string path;
    bool savefile;

    void Start(){
        // The camera is disabled at start so it renders only when a file is requested.
        cam=GetComponent<Camera>();
        cam.enabled=false;
    }

    public void RenderImageForFile(string p)
    {
        path=p;
        savefile=true;
        GD.gameparams.DirectionalLightGO.GetComponent<Light>().shadows=LightShadows.None;
        cam.enabled=true;
        cam.Render();
        
    }

	void OnPostRender()
	{
		// The texture is created once at sz by sz, so changing sz afterwards does not resize it.
		if (texture==null)
    	texture=new Texture2D(sz,sz, TextureFormat.RGB24, false);

        texture.ReadPixels(new Rect(0,0,sz,sz),0,0);
        byte[] bytes=texture.EncodeToPNG();

        Debug.Log(path);

            File.WriteAllBytes(path,bytes);
            cam.enabled=false;
            GD.gameparams.DirectionalLightGO.GetComponent<Light>().shadows=LightShadows.Hard;
            GD.gameparams.DirectionalLightGO.SetActive(true);
    }
}
}
