/*
 * Drives the Animation component on the same GameObject and toggles its Renderer. Start caches the
 * transform, renderer and animation, applies the inspector wrap mode and visibility setting, and
 * can auto-play the start clip. Play starts a clip at once and PlayNext queues it after current
 * animations. Both cross-fade when fadeTime is at least 0.1 and, unless the wrap mode is Loop,
 * then queue the start clip so the object falls back to it. Most methods use the animation cached
 * in Start, so they need Start to have run.
 */
using UnityEngine;

public class rsqAnimationController : MonoBehaviour {
	
	// Inspector
	public AnimationClip startAnimation;
	public bool playAutomatically = true;
	public AnimationPlayMode playMode = AnimationPlayMode.Mix;
	public WrapMode loop;
	public bool animationOnlyIfVisible;
	public bool destroyAfterAnimation;
	
	// member variables
	Transform m_transform;
	Animation m_animation;
	Renderer m_renderer;
	
	//////////////////////////////////////////////////////////////////////// unity event
	void Start(){
	
		m_transform = transform;
		m_renderer = m_transform.renderer;
		m_animation = m_transform.animation;
		m_animation.wrapMode = loop;
		m_animation.animateOnlyIfVisible = animationOnlyIfVisible;
		
		if(startAnimation!=null && playAutomatically){
			m_animation.clip = startAnimation;
			m_animation.Play(startAnimation.name, playMode);
		}
	}
	
	//////////////////////////////////////////////////////////////////////// member func	
	public void Play(){
		m_animation.Play();
	}
	
	public void Play(string animationName, float fadeTime){
		
		// Fade times under 0.1 seconds cut straight to the clip in playMode instead of
		// cross-fading; for example 0.05 cuts immediately while 0.1 fades over 0.1 s.
		if(fadeTime < 0.1f){
			m_animation.Play(animationName, playMode);
		}else{
			m_animation.CrossFade(animationName, fadeTime);
		}
		
		// With a non-looping wrap mode the start clip is queued with the same fade once all other
		// animations complete, returning the object to its default pose.
		if(loop != WrapMode.Loop && startAnimation != null){
			m_animation.CrossFadeQueued(startAnimation.name, fadeTime, QueueMode.CompleteOthers);
		}
	}
	
	public void Play(AnimationClip animationClip, float fadeTime){
		
		if(fadeTime < 0.1f){
			m_animation.Play(animationClip.name, playMode);
		}else{
			m_animation.CrossFade(animationClip.name, fadeTime);
		}
		
		if(loop != WrapMode.Loop && startAnimation != null){
			m_animation.CrossFadeQueued(startAnimation.name, fadeTime, QueueMode.CompleteOthers);
		}
	}
	
	public void PlayNext(string animationName, float fadeTime){
		
		// Queuing with CompleteOthers waits for the animations now playing to finish instead of
		// interrupting them, using the same 0.1 threshold.
		if(fadeTime < 0.1f){
			m_animation.PlayQueued(animationName, QueueMode.CompleteOthers);
		}else{
			m_animation.CrossFadeQueued(animationName, fadeTime, QueueMode.CompleteOthers);
		}
		
		if(loop != WrapMode.Loop && startAnimation != null){
			m_animation.CrossFadeQueued(startAnimation.name, fadeTime, QueueMode.CompleteOthers);
		}
	}
	
	public void PlayNext(AnimationClip animationClip, float fadeTime){
		
		if(fadeTime < 0.1f){
			m_animation.PlayQueued(animationClip.name, QueueMode.CompleteOthers);
		}else{
			m_animation.CrossFadeQueued(animationClip.name, fadeTime, QueueMode.CompleteOthers);
		}
		
		if(loop != WrapMode.Loop && startAnimation != null){
			m_animation.CrossFadeQueued(startAnimation.name, fadeTime, QueueMode.CompleteOthers);
		}
	}

	public void Stop(){
		
		// Fetches the component here so Stop works even before Start has cached it.
		if(m_animation == null){
			m_animation = transform.animation;
		}
		
		m_animation.Stop();
	}
	
	public void Rewind(){
		if(m_animation == null){
			m_animation = transform.animation;
		}
		
		m_animation.Rewind();
	}

	public string GetCurrentAnimationName(){
	
		// Returns the first state reported as playing, in the component's enumeration order; if
		// none plays, the default clip's name is returned.
		foreach(AnimationState state in m_animation){
			if(m_animation.IsPlaying(state.name)) return state.name;
		}
		return m_animation.clip.name;
	}
	
	public void SetLoop(WrapMode bLoop){
		
		// The field must change too, because Play and PlayNext read it to decide whether to queue
		// the start clip.
		loop = bLoop;
		
		m_animation.wrapMode = loop;
	}
	
	public bool IsPlaying(){
		return m_animation.isPlaying;
	}
	
	// member func ( renderer enable )
	public void Show(){
		
		// Show and Hide cache lazily so they can be called before Start.
		if(m_transform == null)
		{
			m_transform = transform;
		}
		if(m_renderer == null)
		{
			m_renderer = m_transform.renderer;
		}
			
		m_renderer.enabled = true;
	}
	
	public void Hide(){
		
		if(m_transform == null)
		{
			m_transform = transform;
		}
		if(m_renderer == null)
		{
			m_renderer = m_transform.renderer;
		}
		
		m_renderer.enabled = false;
	}
}
