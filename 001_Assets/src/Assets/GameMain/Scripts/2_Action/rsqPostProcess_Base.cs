/*
 * Runs a full-screen shader pass on the camera's image. Start turns the component on only at the
 * highest quality with screen effects usable, and OnRenderImage then redraws each frame through
 * postMaterial.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
[ExecuteInEditMode]
public class rsqPostProcess_Base : MonoBehaviour {

	public Shader postShader;
	public Material postMaterial;
	


	void Start () {

		if(rsqFileSystem.I.GetGameQuality() != GAME_QUALITY_OPT.HIGHEST || rsqFileSystem.I.IsScreenEffectUsable() == false) {
			this.enabled = false;
		}
		else if(SystemInfo.supportsImageEffects == false) {
		}
		else {
			this.enabled = true;

			// Texel size is the reciprocal of the resolution, so a width of 1280 gives 1/1280, the
			// width of one pixel in 0 to 1 texture space.
			postMaterial.SetFloat("_TexelX", 1.0f/rsqApplication.I.CurrentResolution_Width);
			postMaterial.SetFloat("_TexelY", 1.0f/rsqApplication.I.CurrentResolution_Height);
		}
	}

	void OnRenderImage (RenderTexture src, RenderTexture des) {
		//다음번 옮겨질 장소 지정

		RenderTexture.active = des;

		//카메라에 행렬설정
		GL.PushMatrix ();
		GL.LoadOrtho ();
		
		//쉐이더 전달 
		postMaterial.SetTexture ("_MainTex", src);

		//쉐이더 
		postMaterial.SetPass (0);


		//버텍스 옮기기
		GL.Begin(GL.QUADS) ;
			GL.TexCoord2(0,1);	GL.Vertex3(0,1,0.1f) ;
			GL.TexCoord2(1,1);	GL.Vertex3(1,1,0.1f) ;
			GL.TexCoord2(1,0);	GL.Vertex3(1,0,0.1f) ;
			GL.TexCoord2(0,0);	GL.Vertex3(0,0,0.1f) ;

		GL.End() ;   

		GL.PopMatrix () ;
	}
}
