/*
 * Animates a sprite sheet by moving and scaling the renderer material's texture window frame by
 * frame in coroutines. Clips are read from an XML asset in Awake, then played by name, queued to
 * follow a finished clip, or run in sequence as a timeline. The current clip, the queue and the
 * flip flag are shared by both coroutines, and listeners on the same object get PlayStep,
 * OnFinishedAnimation and OnFinished messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Sprite : MonoBehaviour { 
	
	public int FPS;
	public Texture2D[] texture; 
	public Shader Shader;
	public SpriteClip Animation;
	
	private Queue<SpriteClip> _animationQueue;
	
	private bool _isPlaying;
	private bool _isFliped;
	
	public TextAsset XmlAnimData;
	public List<SpriteClip> Animations = new List<SpriteClip>(); 
	
	
	// Use this for initialization
	void Awake () {
		_animationQueue = new Queue<SpriteClip>();
		_isPlaying = false;
		
		ReadXmlAnimFile();

		// A material is built only when no clip was assigned beforehand and the XML supplied at
		// least one; it starts on frame 0 of the first clip.
		if (Animation == null && Animations.Count > 0)
		{
			Animation = Animations[0];			
			CreateMaterial(Shader);				
		}
	}

	public void Play(string name,bool random = false, bool destroy = false,int fps = 0)
	{
		if (destroy)
		{
			_animationQueue.Clear ();
		}		

			foreach(SpriteClip anim in Animations)
			{
				if(anim.animName == name)
				{

					Stop();
					Animation = anim;
					int frame = 0;
					if (random == true)
					{
						// The int overload of Random.Range excludes its upper bound, so with 8
						// frames the start is 0 to 6.
						frame = Random.Range(0,Animation.TotalFrames - 1);
						
					}				
					if (fps != 0)
					{
						anim.SetFPS(fps);
					}		
					StartCoroutine("SpriteAnimation", frame);
				}
			}		
	}

	/// <summary>
	/// Adds a clip to play after the current SpriteAnimation completes its loops. The clip is later
	/// started by name, from a random frame when random is set.
	/// </summary>
	public void Enqueue(string name,bool random = false, bool destroy = false, int fps = 0)
	{
		if (destroy)
		{
			_animationQueue.Clear ();
		}
					
		foreach(SpriteClip anim in Animations)
		{
			if(anim.animName == name)
			{			
				if (fps != 0)
				{
					anim.SetFPS(fps);
				}
				// The random flag is kept on the clip itself, and the queue later replays the clip
				// by name with that flag.
				anim.Random = random;
				_animationQueue.Enqueue(anim);
			}
		}
	}
	public void Play()
	{
		// ToArray copies the list, so clips added or removed later don't change a timeline already
		// running.
		StartCoroutine("TimeLineAnimation", Animations.ToArray());
	}
	public void Stop()
	{	
		StopCoroutine("SpriteAnimation");
		StopCoroutine("TimeLineAnimation");		
	}
	
	private void ReadXmlAnimFile()
	{
		if (XmlAnimData)
		{
			XMLdata data = new XMLdata();
			List<string[]> AnimData = data.ReadXMLAnimData(XmlAnimData.text);
			// Row 0 holds the clip count; each clip has a header row (name, texture index, rows,
			// columns, loops, frames, step count) followed by that many two-integer step rows.
			// With 3 steps, the header at row 1 is followed by steps at rows 2–4 and the next
			// header at row 5.
			int nTotalAnimations =  int.Parse(AnimData[0][0] );
			int currentindex = 1; 
			for(int i = 1; i <= nTotalAnimations ; i++)
			{
				int nTotalSteps = int.Parse(AnimData[currentindex][6]);
					KeyValuePair<int,int>[] tempStepArray = new KeyValuePair<int,int>[nTotalSteps];
					for(int s = 1; s<= nTotalSteps; s++)
					{									
						KeyValuePair<int,int> tempStep = new KeyValuePair<int,int>(int.Parse(	AnimData[currentindex+s][0]),int.Parse(	AnimData[currentindex+s][1])	);
						tempStepArray[s-1]  = tempStep;
					}
					
					AddClip(	//Textura del sprite
							texture[	int.Parse(	AnimData[ currentindex ][1]	)	], 
							
							//Nombre de la animacion
							AnimData[ currentindex ][0], 
							
							//Frame inicial normalmente a cero
							0, 
							
							//Numero de filas
							int.Parse (AnimData [currentindex] [2]), 
							//Numero de columnas
							int.Parse (AnimData [currentindex] [3]), 
							
							//Numero de loops
							int.Parse (AnimData [currentindex] [4]), 
							
							//Numero total de frames
							int.Parse (AnimData [currentindex] [5]), 
							
							//FPS
							FPS
							,
							
							//Array de pasos para el cacheo de frames
							tempStepArray
							);
				
					//Incrementamos en 1 para que salte un frame el del totalsteps
					currentindex = currentindex + 1 + nTotalSteps;
				
			}
		}
	}
		
	public void AddClip(	Texture2D tex,
						string name,
						int startframe,
						int rows , 
						int columns, 
						int NumLoop, 
						int totalFrames, 
						int fps,
						KeyValuePair<int,int>[] stepArray
					  )
	{
		SpriteClip newClip = new SpriteClip(tex,name,startframe, rows , columns,  NumLoop, totalFrames, fps, stepArray);

		Animations.Add(newClip);
	}
	
	
	public void RemoveClip(string name)
	{
		foreach(SpriteClip anim in Animations)
		{
			if(anim.animName == name)
			{
				// The break matters: removing from the list and continuing the foreach would
				// throw.
				Animations.Remove(anim);
				break;
			}
		}		
	}
	
	private IEnumerator SpriteAnimation(int firstFrame)
	{
		int i = firstFrame;
		_isPlaying = true;
		// A loop count of 0 repeats forever; this branch never leaves, so only Stop ends it and
		// the finish message and queue below are not reached.
		if (Animation.LoopTimes == 0)
		{

			while(true)
			{
				// Wrapping past the last frame restarts at 0 and sends PlayStep before frame 0 is
				// drawn.
				if (i > Animation.TotalFrames - 1)
				{
					i = 0;
					gameObject.SendMessage("PlayStep", null,SendMessageOptions.DontRequireReceiver);
				}
				renderer.material.SetTexture("_MainTex", Animation.texture);
				// SetFrame(i) gives the frame's scale as Key and its offset as Value; negating the
				// x scale mirrors the frame horizontally.
				renderer.material.SetTextureOffset("_MainTex",Animation.SetFrame(i).Value);	
				if(_isFliped)
				{
					renderer.material.SetTextureScale("_MainTex",new Vector2(-Animation.SetFrame(i).Key.x,Animation.SetFrame(i).Key.y));
				}			
				else
				{
					renderer.material.SetTextureScale("_MainTex",Animation.SetFrame(i).Key);
				}
				yield return new WaitForSeconds(Animation.Length / Animation.TotalFrames);	
				i++;
			}
		}

		int loop = 0;		
		while(loop < Animation.LoopTimes)
		{
			// For a finite count the wrap step draws nothing and doesn't wait: with 4 frames and 2
			// loops, frames 0–3 show twice and the loop exits on the second wrap.
			if (i > Animation.TotalFrames - 1)
			{
				i = 0;
				loop ++;
				gameObject.SendMessage("PlayStep", null,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				renderer.material.SetTexture("_MainTex", Animation.texture);
				renderer.material.SetTextureOffset("_MainTex",Animation.SetFrame(i).Value);	
				if(_isFliped)
				{
					renderer.material.SetTextureScale("_MainTex",new Vector2(-Animation.SetFrame(i).Key.x,Animation.SetFrame(i).Key.y));
				}			
				else
				{
					renderer.material.SetTextureScale("_MainTex",Animation.SetFrame(i).Key);
				}
				yield return new WaitForSeconds(Animation.Length / Animation.TotalFrames);	
				i++;
			}
		}

		gameObject.SendMessage("OnFinishedAnimation", Animation.animName, SendMessageOptions.DontRequireReceiver);
		_isPlaying = false;
		
		// A queued clip starts only after a finite run ends, using its stored random flag.
		if (_animationQueue.Count > 0)
		{
			SpriteClip anim = _animationQueue.Dequeue();
			this.Play(anim.animName, anim.Random, false, 0);
		}

	}
	
	private IEnumerator TimeLineAnimation(SpriteClip[] timeline)
	{
		for(int j=0; j< timeline.Length; j++)
		{
		    int i = 0;
			int loop = 0;
			// A clip with LoopTimes 0 is skipped here instead of repeating forever, and wraps send
			// no PlayStep.
			while(loop < timeline[j].LoopTimes)
			{
				if (i > timeline[j].TotalFrames - 1)
				{
					i = 0;
					loop ++;
					continue;
				}
				renderer.material.SetTexture("_MainTex", timeline[j].texture);
				renderer.material.SetTextureOffset("_MainTex",timeline[j].SetFrame(i).Value);	
				if(_isFliped)
				{
					renderer.material.SetTextureScale("_MainTex",new Vector2(-timeline[j].SetFrame(i).Key.x,timeline[j].SetFrame(i).Key.y));
				}			
				else
				{
					renderer.material.SetTextureScale("_MainTex",timeline[j].SetFrame(i).Key);
				}
				yield return new WaitForSeconds(timeline[j].Length / timeline[j].TotalFrames);	
				i++;
			}
		}
		// Unlike the other messages this one uses the default option, which requires a receiver on
		// the object.
		gameObject.SendMessage("OnFinished");
	
	}
	
	private void CreateMaterial(Shader shader)
	{		
		// Without a shader set, the Mobile/Particles/Alpha Blended shader is used; either way the
		// material starts on texture[0].
		if (shader != null)
		{
			Material NewMat = new Material(shader);
			NewMat.SetTexture("_MainTex",texture[0]);
			renderer.material = NewMat;
		}
		else
		{
			Material NewMat = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
			NewMat.SetTexture("_MainTex",texture[0]);
			renderer.material = NewMat;
		}
		
		
		renderer.material.SetTextureOffset("_MainTex",Animation.SetFrame(0).Value);
		if(_isFliped)
		{
			renderer.material.SetTextureScale("_MainTex",new Vector2(-Animation.SetFrame(0).Key.x,Animation.SetFrame(0).Key.y));		
		}		
		else
		{
			renderer.material.SetTextureScale("_MainTex",Animation.SetFrame(0).Key);
		}		
	}
	
	public bool IsPlaying()
	{
		return _isPlaying;
	}
	
	public void setFliped(bool isFliped)
	{
		_isFliped = isFliped;
	}

}
