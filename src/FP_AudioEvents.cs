/*
 * Plays named AudioController sounds in response to gameplay events, which arrive as coroutine
 * overrides of MessengerEnabledBehavior. Most handlers run the base coroutine first and then play
 * crowd, effect or voice sounds. Flags carry state from one event to the next. Dropped decides
 * whether the following Incomplete announces a drop, and IntroStarted records whether the tutorial
 * is on, which mutes some reactions. On enable, saved category volumes are applied from prefs.
 */
using UnityEngine;
using System.Collections;

public class FP_AudioEvents : MessengerEnabledBehavior {

    /// <summary>
    /// Set from the game mode in IntroStarted; while true, Incomplete plays no crowd or drop voice
    /// and ReportDown stays silent.
    /// </summary>
    bool isTutorialScene = false;
    /// <summary>
    /// Set at random by Dropped, read by Incomplete, and cleared at the next snap.
    /// </summary>
    bool ballDropped = false;
    /// <summary>
    /// True only while Score plays its sounds and runs its base coroutine.
    /// </summary>
    bool didScore = false;

	public override void OnEnable()
	{
        base.OnEnable();
        isTutorialScene = false;
        SetVolumeFromPrefs();
    }

    public void PlayCrowdBackground()
    {
        AudioController.Play("CrowdLowLoop");
    }

    public static void SetVolumeFromPrefs()
    {
        // A saved level is applied only when its flag is 1; otherwise the category keeps its
        // configured volume. The keys are used as they stand.
        if (RCPrefs.GetEncryptedInt("UsingCusomMusicVolume") == 1)
        {
            AudioController.SetCategoryVolume("Music", RCPrefs.GetEncryptedFloat("MusicVolume"));
        }

        if (RCPrefs.GetEncryptedInt("UsingCusomGameplaySFX") == 1)
        {                
            // One saved gameplay value drives three categories: gameplay effects, menu effects and
            // voice.
            AudioController.SetCategoryVolume("GameplaySFX", RCPrefs.GetEncryptedFloat("GameplaySFXVolume"));
            AudioController.SetCategoryVolume("MenuSoundFX", RCPrefs.GetEncryptedFloat("GameplaySFXVolume"));
            AudioController.SetCategoryVolume("VO", RCPrefs.GetEncryptedFloat("GameplaySFXVolume"));
        }
    }

    protected override IEnumerator Snapped(Football football){

        // Cleared at each snap so a drop from the previous play is not announced.
        ballDropped = false;
        yield return StartCoroutine(base.Snapped(football));

        // The hike sound is placed on the line of scrimmage along z.
        AudioController.Play("Hike", new Vector3(0, 0, DownAndDistanceController.Instance.LineOfScrimmage));

        if (AudioController.IsPlaying("2PTConversion"))
        {
            // A conversion sound still playing fades out over 5 seconds.
            AudioController.Stop("2PTConversion", 5f);
        }
    }

    protected override IEnumerator Passed(Football football){
        yield return StartCoroutine(base.Passed(football));

        AudioController.Play("BallInAir", football.transform);

    }

    protected override IEnumerator Catch(FP_Controller_Base ballCarrier){
        yield return StartCoroutine(base.Catch(ballCarrier));

        // In the tutorial the coroutine returns before the catch sounds and before BallInAir is
        // stopped.
        if (GT_GameModeController.Instance.CurrentGameMode == GT_GameModeController.GameModes.Tutorial)
            yield break;

        AudioController.Play("Catch", ballCarrier.transform);

        if (ballCarrier.tag == "OffensivePlayer")
        {
            AudioController.Play("CrowdExcited");
        }
        AudioController.Stop("BallInAir");
    }

    protected override IEnumerator Intercepted(Football football){
        AudioController.Play("CrowdDissapointed");
        yield return new WaitForSeconds(0.5f);
        AudioController.Play("VO_Interception");
        yield return null;
    }

    protected override IEnumerator Dropped(FP_Controller_Base ballCarrier)
    {
        // A catch rating under 55 gives a 50% chance of flagging a drop; otherwise Random.value >
        // 0.85 gives 15%, so a rating of 70 has a 15% chance.
        if (ballCarrier.Attributes._attributes._catch < 55) {
            if (Random.value > 0.5f) {
                ballDropped = true;
            } 
        } else if (Random.value > 0.85f){
            ballDropped = true;
        }
        yield return null;
    }

    protected override IEnumerator Incomplete(Football football){
        yield return StartCoroutine(base.Incomplete(football));

        // With no football, BallBounce plays without a position.
        if (football != null)
            AudioController.Play("BallBounce", football.transform);
        else
            AudioController.Play("BallBounce");
        AudioController.Stop("BallInAir", 0.5f);

        if (!isTutorialScene)
        {
            AudioController.Play("CrowdDissapointed");

            // The drop voice plays only when Dropped set the flag, one second after the crowd
            // sound.
            if (ballDropped)
            {
                yield return new WaitForSeconds(1f);
                AudioController.Play("VO_DroppedBall");
            }
        }
    }

    protected override IEnumerator HotRoute(FP_Controller_Base player)
    {
        yield return null;   
        AudioController.Play("HotRoute");
    }

    protected override IEnumerator GameOver()
    {
        yield return StartCoroutine(base.GameOver());
    }

    protected override IEnumerator GameEndedFromSS()
    {
        AudioController.Play("WhistlePlayeEnd");
        
        AudioController.Stop("CrowdLowLoop", 4);

        // A strict comparison, so a tie takes the losing branch.
        if (ScoreKeeper_Base.Instance.CurrentScore > ScoreKeeper_Base.Instance.ScoreToBeat)
        {
            AudioController.Play("CrowdExcited", 0.6f, 0, 0);
            AudioController.PlayMusic("Music_WinLoop");
            AudioController.Play("Fireworks", 0.5f, 0, 0);
            yield return new WaitForSeconds(0.5f);
            AudioController.Play("VO_YouWon");
        }
        else
        {
            AudioController.PlayMusic("Music_LoseLoop");
            AudioController.Play("CrowdDissapointed", 0.6f, 0, 0);
            yield return new WaitForSeconds(0.5f);
            AudioController.Play("VO_YouLost");
        }
       
        
       
        // The base coroutine runs only after the 0.5-second wait and the result voice.
        yield return StartCoroutine(base.GameEndedFromSS());
    }

    protected override IEnumerator TimeOut()
    {
        AudioController.Play("VO_TimeOut");
        yield return null;
    }

    protected override IEnumerator SuddenDeathStarted()
    {
        AudioController.Play("VO_SuddenDeath");
        yield return null;
    }

    protected override IEnumerator IntroStarted(){

        yield return StartCoroutine(base.IntroStarted());

        // Music fades out over 4 seconds as the intro starts.
        AudioController.StopMusic(4);

        if (GT_GameModeController.Instance.CurrentGameMode == GT_GameModeController.GameModes.Tutorial)
        {
            isTutorialScene = true;
        }
        else
        {
            isTutorialScene = false;
        }
        
    }

    protected override IEnumerator GameStartedFromSS(){
        yield return StartCoroutine(base.GameStartedFromSS());
    }

    protected override IEnumerator Score()
    {
        yield return null;
        didScore = true;

        AudioController.Play("CrowdTouchDown");

        // ConvertMode Start means the score was a touchdown; any other mode plays the extra-point
        // voice.
        if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.Start)
            AudioController.Play("VO_Touchdown");
        else
            AudioController.Play("VO_PATGood");

        yield return StartCoroutine(base.Score());
        yield return null;
        didScore = false;
    }

    protected override IEnumerator QBScramble(FP_Controller_Base ballCarrier)
    {
        // Plays the scramble voice about 60% of the time.
        if (Random.value > 0.4f)
            AudioController.Play("VO_Scrambling");

        yield return null;
    }

    protected override IEnumerator PlayEnd()
    {
        yield return null;

        // PAT Fail
        if (ScoreKeeper_Base.Instance.ConvertMode == ScoreKeeper_Base.ConvertModes.Fail)
            AudioController.Play("VO_PATFail");
    
        yield return StartCoroutine(base.PlayEnd());
        // The whistle plays after the base coroutine ends, at a fixed world point.
        AudioController.Play("WhistlePlayeEnd", new Vector3(25, 0, 0));
    }

    protected override IEnumerator PlaySelection()
    {
        AudioController.Stop("CrowdExcited", 2);

        yield return null;
    }

    protected override IEnumerator PreSnapStart()
    {
        // Started by name, so it runs apart from this handler, and PreSnapStart returns without
        // waiting for it.
        StartCoroutine("ReportDown");
        yield return null;
    }

    IEnumerator ReportDown(){

        if (isTutorialScene)
        {
            yield break;
        }

        yield return new WaitForSeconds(0.25f);

        int downRep = DownAndDistanceController.Instance.Down;

        // The first down is never announced; later downs build the entry name, so down 3 plays
        // VO_Down3.
        if (downRep > 1)
        {
            AudioController.Play("VO_Down" + downRep);
        }
        yield return null;
    }
}
