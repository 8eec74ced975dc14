/*
 * Plays music in response to game events, keeping tracks as a queue of indices into musicClips.
 * Events only queue or replace indices. FixedUpdate starts the next track whenever the source
 * stops, playing queued tracks once each and looping the last. currLevel records the last level
 * started, so moving between levels of the same world keeps the music going, while entering a new
 * world or a special room queues its own track.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour{
	public AudioSource musicSource;
	public AudioClip[] musicClips;
	bool isPlayingMenuMusic = false;
	/// <summary>
	/// This stays true, so an exit track starts right away whenever exactly one is queued.
	/// </summary>
	bool forceExitMusic = true;
	List<int> tracks = new List<int>();
	/// <summary>
	/// Undefined belongs to no world, so the first level started after a new or loaded game always
	/// queues music.
	/// </summary>
	THSLevel currLevel = THSLevel.Undefined;
	/// <summary>
	/// Stops at once, with looping turned off so nothing restarts by itself.
	/// </summary>
	void FadeOut(){
		if(musicSource == null) return;
		musicSource.loop = false;
		musicSource.Stop();
	}
	void Play(AudioClip clip){
		if(musicSource == null) return;
		musicSource.clip = clip;
		musicSource.Stop();
		musicSource.Play();
	}

	public void HandleGameEvent(GameEvent gameEvent, System.Object data, System.Type type){
		if(gameEvent == GameEvent.OnLoadGame || gameEvent == GameEvent.OnNewGame){
			currLevel = THSLevel.Undefined;
		}
		switch(gameEvent){
		case GameEvent.OnLoadGame:
		case GameEvent.OnStartLevel:
			// Leaving menu music drops its queue and stops it, so the level track starts
			// immediately.
			if(isPlayingMenuMusic){
				isPlayingMenuMusic = false;
				tracks.Clear();
				FadeOut();
			}
			THSLevel newLevel = (THSLevel)data;
			// Within the same world the current music continues, and only the level is recorded.
			if(isSameWorld(currLevel, newLevel)){
				currLevel = newLevel;
				return;
			}
			currLevel = newLevel;
			if(isMedievalWorld(newLevel)){
				// Without clearing, the new index is queued after the playing one, and AddTrack
				// turns looping off, so the current clip finishes before FixedUpdate moves on. For
				// example, with [0] looping, entering a medieval level gives [0,2]: clip 0 ends, 0
				// is dropped and 2 plays.
				AddTrack(2);
				break;
			}
			if(isPresentWorld(newLevel)){
				AddTrack(0);
				break;
			}
			if(isWildernessWorld(newLevel)){
				AddTrack(4);
				break;
			}
			if(isBanditWorld(newLevel)){
				AddTrack(10);
				break;
			}

			// Levels outside the grouped worlds get their own track. Any other level queues
			// nothing, and the current music keeps its state.
			switch((THSLevel)data){
			case THSLevel.AlternateDimension_TimeTravelZone:
				AddTrack(6);
				break;
			case THSLevel.AlternateDimension_UnicornHouse1:
				AddTrack(7);
				break;
			case THSLevel.AlternateDimension_UnicornHouse2:
				AddTrack(8);
				break;
			case THSLevel.AlternateDimension_DryadHouse:
				AddTrack(9);
				break;
				
			case THSLevel.Wilderness_AlonnasCave:
				AddTrack(18);
				break;
				
			case THSLevel.MedievalCity_AlonnasBedroom:
				AddTrack(16);
				break;
			case THSLevel.MedievalCity_FortuneTeller:
				AddTrack(14);
				break;
			case THSLevel.MedievalCity_CastleThroneRoom:
				AddTrack(12);
				break;
			default:
				break;
			}
			break;
		case GameEvent.OnExitLevel:
			THSLevel exitLevel = (THSLevel)data;
			// The comparison is with the last started level. Leaving a grouped world level returns
			// here, since that level shares a world with itself; the single rooms listed below
			// belong to no group and go on.
			if(isSameWorld(currLevel, exitLevel)){
				return;
			}
			// The queue is replaced rather than appended and the music stops, so the exit track
			// starts immediately. For example, leaving MedievalCity_FortuneTeller queues index 15,
			// which is looped at once.
			tracks.Clear();
			
			if(isPresentWorld(currLevel)){
				AddTrack(1);
			}
			
			if(isWildernessWorld(currLevel)){
				AddTrack(5);
			}
			switch(currLevel){
			case THSLevel.MedievalCity_AlonnasBedroom:
				AddTrack(17);
				break;
			case THSLevel.MedievalCity_FortuneTeller:
				AddTrack(15);
				break;
			case THSLevel.MedievalCity_CastleThroneRoom:
				AddTrack(13);
				break;
			default:
				break;
			}
			FadeOut();
			if(forceExitMusic && tracks.Count == 1){
				if(musicSource != null) 
					musicSource.loop = true;
				if(musicSource != null) 
					musicSource.clip = musicClips[tracks[0]];
				if(musicSource != null) 
					musicSource.Play();
			}
			break;
		case GameEvent.OnExitGame:
			if(musicSource != null) 
				musicSource.Stop();
			break;
		}
	}

	public void PlayMenuMusic(){
		// Menu music replaces any queue and plays once FixedUpdate sees the stopped source.
		isPlayingMenuMusic = true;
		tracks.Clear();
		FadeOut();
		AddTrack(11);
	}
	void AddTrack(int index){
		if(musicSource != null) 
			musicSource.loop = false;
		// Every added track turns looping off, so the playing clip ends and the queue can advance.
		tracks.Add(index);
	}
	bool isPresentWorld(THSLevel level){
		return level == THSLevel.PresentWorld_Backyard;
	}
	bool isMedievalWorld(THSLevel level){
		return level == THSLevel.MedievalCity_WendyLanding
			|| level == THSLevel.MedievalCity_MarketTransition
			|| level == THSLevel.MedievalCity_Market
			|| level == THSLevel.MedievalCity_Town
			|| level == THSLevel.MedievalCity_Hallway
			|| level == THSLevel.MedievalCity_GardenTransition
			|| level == THSLevel.MedievalCity_MainHallway
			|| level == THSLevel.MedievalCity_CastleGarden;
	}
	bool isWildernessWorld(THSLevel level){
		return level == THSLevel.Wilderness_MeadowForest
			|| level == THSLevel.Wilderness_Lake
			|| level == THSLevel.Wilderness_Cliff
			|| level == THSLevel.Wilderness_SecretIsland
			|| level == THSLevel.Wilderness_Forest
			|| level == THSLevel.Wilderness_WildernessTransition
			|| level == THSLevel.Wilderness_Mountain
			|| level == THSLevel.Wilderness_MountainClearingTransition
			|| level == THSLevel.Wilderness_TrollClearing
			|| level == THSLevel.Wilderness_TrollClearningBanditTransition
			|| level == THSLevel.Wilderness_Escape;
	}
	bool isBanditWorld(THSLevel level){
		return level == THSLevel.Wilderness_BanditOutpost
			|| level == THSLevel.Wilderness_AbandonedStoreroom;
	}
	bool isSameWorld(THSLevel level1, THSLevel level2){
		// Two levels share a world only when both fall in the same group; a level in no group
		// matches nothing, not even itself.
		return (isPresentWorld(level1) && isPresentWorld(level2))
			|| (isMedievalWorld(level1) && isMedievalWorld(level2))
			|| (isWildernessWorld(level1) && isWildernessWorld(level2))
			|| (isBanditWorld(level1) && isBanditWorld(level2));
	}

	void Awake(){
		// Subscribes in Awake, so the GameManager instance must be reachable by then.
		GameManager.Inst().OnGameEvent += HandleGameEvent;
	}
	void FixedUpdate(){
		// With one track left, it is set to loop. With more, the head is dropped and the next
		// track plays once, so the queue steps forward each time a clip ends.
		if(tracks.Count == 0) return;
		if(musicSource != null && !musicSource.isPlaying){
			if(tracks.Count == 1){
				musicSource.loop = true;
				musicSource.clip = musicClips[tracks[0]];
				musicSource.Play();
			}else{
				tracks.RemoveAt(0);
				musicSource.clip = musicClips[tracks[0]];
				musicSource.Play();
			}
				
		}
	}
}
