/*
 * Drives one looping music AudioSource and a fixed pool of sound-effect AudioSources created as
 * children of this object. Awake builds the collections and calls Initialize, which finds or
 * creates the "MUSIC" object and puts every channel index into freeSFX. MyPlaySFX moves an index
 * from freeSFX to usedSFX, and Update moves it back once that source stops playing. Clips are
 * loaded through Resources and cached by path, and the loaded assets are kept so
 * ReleaseAllResources can unload them. A music change first fades the current volume to zero, with
 * dirtyMusicClip marking that a change is under way.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvilAudioManager : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by Self from the scene.
    /// </summary>
    protected static EvilAudioManager _self;

    protected GameObject musicSourceGO;
    protected AudioSource musicAudioSource;

    /// <summary>
    /// Indexes into channelsAS; MyGetFreeAudioSource and MyReleaseAudioSource move an index between
    /// these two lists, so a channel sits in one of them at a time.
    /// </summary>
    protected List<int> usedSFX;
    protected List<int> freeSFX;

    protected AudioSource[] channelsAS;

    /// <summary>
    /// Keyed by the clip's path and file name, so a music file and an sfx file with the same name
    /// keep an entry each.
    /// </summary>
    protected Dictionary<string,AudioClip> audioclipCache;
    /// <summary>
    /// Every object Resources.Load finds is kept here before its type is checked, so
    /// ReleaseAllResources can unload it.
    /// </summary>
    protected List<Object> AudioClipObjects;

    /// <summary>
    /// perGroupMuting only gets an entry when SetSFXGroupVolume first sees a group, so only groups
    /// with a volume can be muted.
    /// </summary>
    protected Dictionary<string,float> perGroupMaxVolumes;
    protected Dictionary<string,bool> perGroupMuting;

    public int maxSfxChannels;
    public float maxMusicVolume;
    public float maxSfxVolume;
    public float musicFadeTime;
    public string musicPath;
    public string sfxPath;

    public bool _____DEBUG_____;

    protected bool _mutedMusic;
	/// <summary>
	/// Muting zeroes the volume but leaves the clip playing; unmuting sets the source straight to
	/// maxMusicVolume rather than back to any earlier volume.
	/// </summary>
	public bool mutedMusic {
		get { return _mutedMusic; }
		set {
			_mutedMusic = value;
			if(_mutedMusic) {
				// we invisible stop music to trick music initiators
				musicAudioSource.volume = 0;
				currentMusicVolume = 0;
			}
			else {
				musicAudioSource.volume = maxMusicVolume;
			}
		}
	}
    public bool mutedSFXs;

    float oldMusicVolume;
    protected float _currentMusicVolume;
    /// <summary>
    /// The setter also pushes the value to the source once one exists; in Awake it runs before
    /// Initialize, so there it is only stored.
    /// </summary>
    public float currentMusicVolume
    {
        get { return _currentMusicVolume; }
        set {
            _currentMusicVolume = value;
            if(musicAudioSource != null) {
                musicAudioSource.volume = _currentMusicVolume;
            }
        }
    }

    /// <summary>
    /// While true, PlayMusic restarts even when asked for the clip already assigned.
    /// </summary>
    public bool dirtyMusicClip = false; // setting a music clip should fadeout first. 

// ================================================
// ====== debug =========== debug ================= 
// ================================================

    public int usedSFXcount;
    public int freeSFXcount;
    /// <summary>
    /// Copied from the main camera every Update; 2D effects are placed at this point.
    /// </summary>
    public Vector3 camPos;



// Properties

    // static class link
    public static EvilAudioManager Self
    {
        get {
            // Searches the scene on first access, and again on any later access while nothing was
            // found.
            if (_self == null) {
                _self = FindObjectOfType(typeof(EvilAudioManager)) as EvilAudioManager;
            }	
            return _self;
        }
    }


// setup methods

    public void Awake()
    {
        // Above 256 channels this returns before any list is created or Initialize runs, and the
        // manager is disabled so Update does not run on the missing lists.
        if(maxSfxChannels > 256) {
            EvilLogger.log("EvilAudioManager: too many sfx channels!", LogMode.error);
            enabled = false;
            return;
        }

        channelsAS = new AudioSource[maxSfxChannels];
        usedSFX = new List<int>();
        freeSFX = new List<int>();
        AudioClipObjects = new List<Object>();
        audioclipCache = new Dictionary<string, AudioClip>();
        perGroupMaxVolumes = new Dictionary<string, float>();
        perGroupMuting = new Dictionary<string, bool>();
        currentMusicVolume = maxMusicVolume;

        Initialize();

    }

    public void Update()
    {
        // Needs a main camera in the scene.
        camPos = Camera.main.transform.position;

        // check used sfxchannels, and release the ones that are done
        for(int i=usedSFX.Count-1; i>=0; i--) {
            // A channel that has finished its clip goes back to the free list for reuse; the
            // loop runs backwards so a release does not skip the next entry.
            if(!channelsAS[usedSFX[i]].isPlaying)
                MyReleaseAudioSource(usedSFX[i]);
        }
        // debug
        usedSFXcount = usedSFX.Count;
        freeSFXcount = freeSFX.Count;
        // debug

        if(this.mutedSFXs) {
            // Global mute zeroes channels in use; MyPlaySFX zeroes a new effect itself.
            for(int i=0; i<usedSFX.Count; i++) {
                channelsAS[usedSFX[i]].volume = 0;
            }
        }
    }

    // setup the audiosources
    public void Initialize()
    {
        // find audiosource for music
        musicSourceGO = GameObject.Find("MUSIC");
        // An existing scene object named MUSIC is reused as it is; only a created one gets
        // priority 0, looping and no doppler.
        if (musicSourceGO == null) {
            musicSourceGO = new GameObject();
            musicSourceGO.transform.position = Vector3.zero;
            musicSourceGO.AddComponent<AudioSource>();
            musicSourceGO.name = "MUSIC";
            musicSourceGO.audio.priority = 0;
            musicSourceGO.audio.loop = true;
            musicSourceGO.audio.dopplerLevel = 0.0f;
        }
        if (musicAudioSource == null) {
            musicAudioSource = musicSourceGO.GetComponent<AudioSource>();
        }
        musicAudioSource.clip = null;
        musicAudioSource.enabled = true;
        musicAudioSource.Stop();

        // prepare sfx channel audiosources
        for(int i=0; i<maxSfxChannels; i++) {
            // Each channel is its own child GameObject named SFXch plus its index, and indexes
            // enter freeSFX in order 0, 1, 2 and so on.
            GameObject newGO = new GameObject();
            newGO.transform.position = Vector3.zero;
            AudioSource newAS = newGO.AddComponent<AudioSource>();
            newAS.playOnAwake = false;
            newAS.loop = false;
            newAS.rolloffMode = AudioRolloffMode.Linear;
            newAS.dopplerLevel = 0.0f;
            newAS.priority = 128;
            newGO.name = "SFXch"+i;
            channelsAS[i] = newGO.audio;
            freeSFX.Add(i);
            newGO.transform.parent = transform;
        }
    }

    /// <summary>
    /// Leaves every source disabled and both index lists empty, so PlayMusic refuses to play and
    /// MyGetFreeAudioSource returns -1 until Initialize runs again.
    /// </summary>
    public void ReleaseAllResources()
    {
        musicAudioSource.Stop();
        musicAudioSource.clip = null;
        musicAudioSource.enabled = false;

        for(int i=0; i<channelsAS.Length; i++) {
            channelsAS[i].Stop();
            channelsAS[i].clip = null;
            channelsAS[i].enabled = false;
        }

        foreach(Object o in AudioClipObjects) {
            Resources.UnloadAsset(o);
        }
        AudioClipObjects.Clear();
        audioclipCache.Clear();
        usedSFX.Clear();
        freeSFX.Clear();
        perGroupMaxVolumes.Clear();
        perGroupMuting.Clear();
    }




// loading system -------

    private AudioClip MyLoadAudioClip(string _path, string _audioclip)
    {
        // first check cache
        AudioClip res;
        // A cache hit returns before Resources.Load is called.
        audioclipCache.TryGetValue(_path + _audioclip, out res);
        if(res != null) {
            return res;
        }

        // load audioclip from resources
        Object myClipAsset = Resources.Load(_path + _audioclip);
        if (myClipAsset != null)
            AudioClipObjects.Add(myClipAsset);
        res = myClipAsset as AudioClip;
        if (res == null) {
            EvilLogger.log("EvilAudioManager: audioclip not found ("+_path + _audioclip+")", LogMode.error);
            return null;
        }

        // add to cache
        audioclipCache.Add(_path + _audioclip, res);

        if (res == null) {
            EvilLogger.log("EvilAudioManager: audioclip not found ("+_path + _audioclip+")", LogMode.error);
            return null;
        }

        // return clip
        return res;
    }



// Music Methods ---------

    public void SetMaxMusicVolume(float _volume)
    {
        _volume = Mathf.Clamp(_volume, 0.0f, 1.0f);
        maxMusicVolume = _volume;
    }

    /// <summary>
    /// PlayMusic later sets the source to maxMusicVolume directly, so this volume only holds until
    /// the next track starts.
    /// </summary>
    public void SetMusicVolume(float _volume)
    {
        // from now on we use only currentMusicVolume internally
        _volume = Mathf.Clamp(_volume, 0.0f, maxMusicVolume);
        currentMusicVolume = _volume;
    }

    public void SetMusicFadeTime(float _timeInSec)
    {
        musicFadeTime = _timeInSec;
    }

    public void PlayMusic(string _filename, bool _loop)
    {
        AudioClip mClip = MyLoadAudioClip(musicPath,_filename);
        if (mClip == null) {
            EvilLogger.log("EvilAudioManager: music audio clip " + _filename + " not found", LogMode.error);
            return;
        }
		if (musicAudioSource==null || musicAudioSource.enabled==false) {
			EvilLogger.log("EvilAudioManager: lost musicAudioSource", LogMode.error);
			return;
		}
		// Same clip with no fade running means the track keeps playing without a restart.
		if (mClip == musicAudioSource.clip && !dirtyMusicClip) {
            return;
        }

        // Fades from the present volume to 0 over musicFadeTime with an OutCubic curve; the
        // completion callback then swaps in the captured clip and loop flag and plays at
        // maxMusicVolume, or at 0 when muted.
        if (musicAudioSource.isPlaying) {
            dirtyMusicClip = true;
            Easing.easeFloat(musicAudioSource.volume, 0.0f, musicFadeTime, EasingType.OutCubic)
                .setOnEasingProgressFloat((Easing _es, float _val)=>{ musicAudioSource.volume = _val; })
                .setOnEasingComplete(()=>{
                    dirtyMusicClip = false;
                    musicAudioSource.clip = mClip;
                    musicAudioSource.loop = _loop;
                    musicAudioSource.Play();
                    if(mutedMusic) {
                        musicAudioSource.volume = 0;
                    }
                    else {
                        musicAudioSource.volume = maxMusicVolume;
                    }
                });
        }
        else {
            // Nothing audible to fade, so the new clip starts at once.
            if(mutedMusic) {
                musicAudioSource.volume = 0;
            }
            else {
                musicAudioSource.volume = maxMusicVolume;
            }
            musicAudioSource.clip = mClip;
            musicAudioSource.loop = _loop;
            musicAudioSource.Play();
            dirtyMusicClip = false;
        }
    }


    public void StopMusic()
    {
        // A disabled or silent source has nothing to fade out.
        if (!musicAudioSource.enabled || !musicAudioSource.isPlaying)
            return;
        
        dirtyMusicClip = true;
        
        Easing.easeFloat(musicAudioSource.volume, 0.0f, musicFadeTime, EasingType.OutCubic)
            .setOnEasingProgressFloat((Easing _es, float _val)=>{ musicAudioSource.volume = _val; })
            .setOnEasingComplete(()=>{
                // The flag stays true after the fade ends, until a PlayMusic call clears it.
                dirtyMusicClip = true;
                musicAudioSource.Stop();
                musicAudioSource.clip = null;
            });
    }

	// user request to mute music
	public void MuteMusic(bool _muted)
	{
		this.mutedMusic = _muted;
	}


// SFX Methods --------

    // a SFX without position
    public void PlaySFX(string _filename, string _groupName, float _randomPitchVar, float _pan)
    {
        // Without a position the effect is placed at the camera, with no doppler.
        MyPlaySFX(_filename, _groupName, Vector3.zero, false, _randomPitchVar, 0.0f, _pan);
    }

    // a SFX with given 3D position in the world
    public void PlaySFX(string _filename, string _groupName, Vector3 _position, float _randomPitchVar, float _pan)
    {
        MyPlaySFX(_filename, _groupName, _position, true, _randomPitchVar, 0.0f, _pan);
    }

    public void PlaySFX(string _filename, string _groupname, Vector3 _position, float _randomPitchVar, float _dopplerValue, float _pan)
    {
        MyPlaySFX(_filename, _groupname, _position, true, _randomPitchVar, _dopplerValue, _pan);
    }



    // sets the max volume for specific group - needs to be set at least once per group
    public void SetSFXGroupVolume(string _groupName, float _maxVolume)
    {
        float gmv = -1;
        // The first call for a group also registers it as unmuted; later calls only change its
        // volume.
        if(!perGroupMaxVolumes.TryGetValue(_groupName, out gmv)) {
            perGroupMaxVolumes.Add(_groupName, _maxVolume);
            perGroupMuting.Add(_groupName, false);
        }
        else {
            perGroupMaxVolumes[_groupName] = _maxVolume;
        }
    }

    public void SetMaxSFXsVolume(float _maxVolume)
    {
        maxSfxVolume = _maxVolume;
    }

// mute
    public void MuteAllSFXs(bool _muted)
    {
        // Takes effect through Update on channels already playing.
        mutedSFXs = _muted;
    }

    public void MuteSFXsByGroup(string _group, bool _muted)
    {
        bool muted = false;

        // An unknown group is only logged, not added.
        if(perGroupMuting.TryGetValue(_group, out muted)) {
            perGroupMuting[_group] = _muted;
        }
        else {
            EvilLogger.log("EvilAudioManager: muting Group " + _group + " not found", LogMode.warning);
        }
    }



// -----------------------------------------------

    private void MyPlaySFX(string _filename, string _groupName, Vector3 _position, bool _play3D, float _randomPitchVar, float _dopplerValue, float _pan)
    {
        AudioClip mclip = MyLoadAudioClip(sfxPath,_filename);
        if (mclip == null) {
            EvilLogger.log("EvilAudioManager: sfx audio clip "+_filename+" not found");
            return;
        }

        // The channel is taken from the pool here, before its volume and clip are set.
        int channel = MyGetFreeAudioSource();

        if (channel == -1) {
            EvilLogger.log("EvilAudioManager: out of free sfx channels", LogMode.warning);
            return;
        }

        if(_play3D == false) {
            // if 2d sound, set position to cam position
            _position = camPos;
        }

        float curMaxVol = 0;

        // add groupName support
        if(_groupName != string.Empty) {
            // A named group with no registered volume plays at the global max sfx volume.
            if(perGroupMaxVolumes.TryGetValue(_groupName, out curMaxVol)) {
                // playback volume equals value per SFX-group
                channelsAS[channel].volume = curMaxVol;
            }
            else {
                channelsAS[channel].volume = maxSfxVolume;
            }
            // if group is active muted
            bool mute = false;
            // Muting is checked after the group volume, so a muted group plays at 0 whatever
            // volume it has.
            if(perGroupMuting.TryGetValue(_groupName, out mute)) {
                if(mute) {
                    channelsAS[channel].volume = 0;
                }
            }
        }
        else {
            // no groupname set. use global max sfx volume.
            channelsAS[channel].volume = maxSfxVolume;
        }

        if(mutedSFXs) {
            channelsAS[channel].volume = 0;
        }

        // some slight pitch scaling
        if(_randomPitchVar > 0) {
            // With _randomPitchVar 0.1 the pitch falls anywhere from 0.9 to 1.1; zero or negative
            // gives exactly 1.
            channelsAS[channel].pitch = 1.0f + UnityEngine.Random.Range(-_randomPitchVar, _randomPitchVar);
        }
        else {
            channelsAS[channel].pitch = 1.0f;
        }

        channelsAS[channel].dopplerLevel = _dopplerValue;
        channelsAS[channel].clip = mclip;
        channelsAS[channel].pan = _pan;
        // Moving the channel's GameObject is what places the sound in the world.
        channelsAS[channel].transform.position = _position;
        
        channelsAS[channel].Play();
    }
    
// audiosource management

    private int MyGetFreeAudioSource()
    {
        if (freeSFX.Count == 0)
            return -1;

        // Takes from the front of freeSFX while releases append to the back, so a freed channel is
        // reused only after the others.
        int ret = freeSFX[0];
        usedSFX.Add(ret);
        freeSFX.RemoveAt(0);
        return ret;
    }

    private void MyReleaseAudioSource(int _channel)
    {
        // Removes the first matching index from usedSFX.
        usedSFX.Remove(_channel);
        freeSFX.Add(_channel);
    }

}
