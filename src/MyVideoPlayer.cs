/*
 * Plays a chain of clips on a VideoPlayer. Clip 0 is prepared first with the image black. When it
 * ends, clip 1 plays if it exists, otherwise onComplete fires. After clip 1, clip 2 loops and the
 * logo-passed flags are set. remflag marks a prepare still running. Update starts the clip once it
 * is prepared and a short delay has passed, follows game pause, and spots the end of a non-looping
 * clip. MotherCamera's bloom is off while video plays.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class MyVideoPlayer : MonoBehaviour
{
	public VideoPlayer videoPlayer;

	public UnityEvent onStart;
	public UnityEvent onComplete;

	public VideoClip[] videoclips;
	private VideoClip currentVideo;
	private bool isPlayingVideo;

	public RawImage rawImage;

	private bool cookInitiated = false;


	public bool haltOnGamePause = true;
	private float playDelay = 0.1f;


	private bool remflag = false;

	private void OnEnable()
	{
		// A player on a separate object is switched on and off along with this component.
		if (videoPlayer.gameObject != gameObject && !videoPlayer.gameObject.activeSelf)
		{
			videoPlayer.gameObject.SetActive(true);
		}
		
		Debug.Log("PLAY VIDEO " + this + " timestamp " + Time.time + " remflag: " + remflag);
		// After PrepareCookVideo, playback starts at once unless the prepare is still running.
		// Otherwise clip 0 is started from the beginning.
		if (cookInitiated)
		{
			if (!remflag)
			{
				PlayCurrentVideo();
			}
		}
		else
		{
			PlayVideo(videoclips[0]);
		}
	}

	public void PrepareCookVideo()
	{
		currentVideo = videoclips[0];
		this.videoPlayer.clip = currentVideo;
		this.videoPlayer.prepareCompleted += PrepareCompleted;
		this.videoPlayer.Prepare();
		if (rawImage)
		{
			rawImage.color = Color.black;
		}
		cookInitiated = true;
		remflag = true;

		Debug.Log("VIDEO " + this + " started cooking at timestamp " + Time.time);
	}

	void PrepareCompleted(VideoPlayer source)
	{
		remflag = false;
		// If the object is inactive, OnEnable plays the clip later, since remflag is already
		// cleared.
		if (gameObject.activeInHierarchy)
		{
			PlayCurrentVideo();
		}

        Debug.Log("VIDEO " + this + " cooked at timestamp " + Time.time);
	}


	void PlayVideoOrder()
	{
		videoPlayer.Play();
		MotherCamera.FlagVideoIsOn(true);
	}

	private void PlayVideo(VideoClip video)
	{
		currentVideo = video;
		this.videoPlayer.clip = video;
		this.videoPlayer.Stop();
		this.videoPlayer.time = 0;
		isPlayingVideo = true;
		// Clip 0 is prepared and Update starts it. Any other clip plays from frame 0 straight
		// away.
		if (video == videoclips[0])
		{
			this.videoPlayer.Prepare();
			if (rawImage)
			{
				rawImage.color = Color.black;
			}
			remflag = true;
		}
		else
		{
			videoPlayer.frame = 0;
			PlayVideoOrder();
		}
	}

	void OnDisable()
	{
		if (videoPlayer.gameObject != gameObject)
		{
			videoPlayer.gameObject.SetActive(false);
		}

		MotherCamera.FlagVideoIsOn(false);
	}

	void PlayCurrentVideo()
	{
        PlayVideoOrder();
		if (disableAfterStart)
		{
			disableAfterStart.SetActive(false);
		}
		onStart.Invoke();
		remflag = false;
		rawImage.color = Color.white;
		isPlayingVideo = true;
	}

	void Update()
	{
		// Pause and resume follow MadMulletCopTM.IsGamePaused only while a clip is playing and no
		// prepare is running.
		if(haltOnGamePause && isPlayingVideo && !remflag)
		{
			if (MadMulletCopTM.IsGamePaused())
			{
				if (videoPlayer.isPlaying)
				{
					videoPlayer.Pause();
				}
			}
			else
			{
				if (!videoPlayer.isPlaying)
				{
					PlayVideoOrder();
				}
			}
		}

		if (remflag)
		{
			if (videoPlayer.isPrepared)
			{
				// Unscaled time lets the delay run out while the game's time scale is 0. playDelay
				// is never reset, so once it has run out, later prepared clips play on their first
				// prepared frame.
				playDelay -= Time.unscaledDeltaTime;
				if (playDelay < 0)
				{
					PlayCurrentVideo();
				}
			}
		}

		if (!videoPlayer.isLooping && isPlayingVideo && VideoPlayedAll(videoPlayer))
		{
			isPlayingVideo = false;
			// The end of clip 0 leads to the logo step; the end of any other clip leads to the
			// looping clip 2.
			if (currentVideo == videoclips[0])
			{
			    PlayLogoVideo();
            }
            else
            {
                PlayOVAIntroVideo();
            }
	    }
	}

    public static bool VideoPlayedAll(VideoPlayer vp)
    {
        // The clip counts as finished at its last frame index: with 300 frames, at frame 299.
        return vp.frame >= (long)(vp.frameCount - 1);
    }

    internal void PlayLogoVideo()
    {
        Debug.Log("Video ended.");
        if (videoclips.Length > 1)
        {
            Debug.Log("Logo Video");
            PlayVideo(videoclips[1]);
            videoPlayer.isLooping = false;
        }
        else
        {
            onComplete.Invoke();
            CS_Helper.PlayTimeStampe(gameObject);
        }
	}
    
    internal void PlayOVAIntroVideo()
    {
	    // If clip 2 is already loaded, it is not restarted.
	    if (videoPlayer.clip == videoclips[2])
	    {
		    return;
	    }
	    
        Debug.Log("OVA Video");
        PlayVideo(videoclips[2]);
        videoPlayer.isLooping = true;
        // Sets both the local flag and the static NextCutscene.logoHasPassed.
        logoPassed = NextCutscene.logoHasPassed = true;
    }

    private bool logoPassed = false;

    public GameObject disableAfterStart;

    internal bool LogoHasPassed()
    {
        return logoPassed;
    }
}
