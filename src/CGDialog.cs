/*
 * Plays one CG-style plot step. It clones a fresh audio player from a template, swaps in a CG
 * image object when one is given, and scrolls the dialogue label upward over half the clip's
 * length. When audio playback calls OnClick, a plot with no follow-up hands control back to
 * DramaUIController; otherwise ResetCgDialog reloads with the next plot, so chained CG plots stay
 * in this dialog. ResetCgDialog must run first, because the tween and audio steps read the
 * _plotData and audioPlayer it sets.
 */
using UnityEngine;
using Assets.GameLogic.Data;
public class CGDialog : MonoBehaviour
{
    public UILabel _cgText;
    public TweenPosition _tween;
    public UIPanel _mPanel;
    public UILabel _mentionLabel;
    private PlotData _plotData;
    private GameObject _cg;
   
    public CGAudioPlayer _audioPlayer = null;
    /// <summary>
    /// Runtime clone of the _audioPlayer template; only this clone is played, never the template
    /// itself.
    /// </summary>
    private CGAudioPlayer audioPlayer = null;
    public AudioSource _bgMusic;
    private float _tweenTime;

    void Awake()
    {
        _tweenTime = _tween.duration * 1.5f;
    }

    void CreateNewAudioPlayer()
    {
        // The previous clone is destroyed before a new one is added under the template's parent,
        // so each plot gets a fresh player.
        if (audioPlayer != null)
        {
            Object.Destroy(audioPlayer.gameObject);
        }
        Transform parent = _audioPlayer.transform.parent;
        audioPlayer = NGUITools.AddChild(parent.gameObject, _audioPlayer.gameObject).GetComponent<CGAudioPlayer>();
    }

    public void ResetCgDialog(PlotData plotData, GameObject cgPrefab = null)
    {
        CreateNewAudioPlayer();
        if (_mentionLabel.enabled)
        {
            _mentionLabel.enabled = false;
        }
        if (!_bgMusic.isPlaying)
            _bgMusic.Play();
        _bgMusic.mute = AudioGame.musicMute;
		audioPlayer.AudioStopPlay();
        if (cgPrefab != null)
        {
            // The old CG is removed only when a new prefab is given; chained calls from OnClick
            // pass none and keep the current image.
            if (_cg != null)
            {
                DestroyImmediate(_cg);
                _cg = null;
            }
            _cg = NGUITools.AddChild(this.gameObject, cgPrefab);
        }
        // A postPlot of 0 means no plot follows, which selects the end prompt and shows it once
        // the scroll finishes.
        bool enableClickOver = plotData.postPlot == 0;
        if (enableClickOver)
        {
            _mentionLabel.text = Localization.Get("Plot_clickend_desc");
        }
        else
        {
            _mentionLabel.text = Localization.Get("Plot_clicknext_desc");
        }
        _plotData = plotData;
        LoadCGAudio();
        ResetTweener(enableClickOver);
    }

    void LoadCGAudio()
    {
        AudioClip clip = ResourceMgr.Load<AudioClip>(string.Format("Audio/CGAudio/{0}", _plotData.audioClip));
        audioPlayer.ResetAudioPlayer(clip);
    }

    void ResetTweener(bool enableClickOver)
    {        
        Vector3 bottom = -Vector3.up;
        // Maps the world point (0,-1,0) into the label parent's space; the tween then starts 14
        // units above that local y.
        Vector3 localBottom = _cgText.transform.parent.InverseTransformPoint(bottom);

        Vector3 from = _tween.from;
        from.y = localBottom.y + 14;
        // Requires LoadCGAudio to have run already. For example, a 12 s clip gives a 6 s scroll.
        _tween.duration = audioPlayer.audioLength / 2f;
        _tweenTime = _tween.duration;
        _tween.from = from;
        _tween.ResetToBeginning();

        _cgText.text = Localization.Get(_plotData.dialogueText);

        _cgText.floatSpacingY = 20f;
        // The panel's clip height is the scroll distance, so the text rises by exactly one panel
        // height.
        float height = this._mPanel.finalClipRegion.w;
        _tween.to = _tween.from + Vector3.up * height;
        if (enableClickOver)
        {
            _tween.AddOnFinished(() =>
                {
                    _mentionLabel.enabled = true;
                });
        }
        _tween.PlayForward();
        
        // OnClick is handed to the player as its callback, so audio playback, not a user click,
        // advances this dialog.
        audioPlayer.AudioPlay(OnClick);

    }

    void OnClick()
    {
        // A plot flagged finish reports its ID to the drama system before branching.
        if (_plotData.finish == 1)
        {
            GameLayer.DramaSystem.SendOverFlag(_plotData.ID);
        }
        if (_plotData.postPlot == 0)
        {
            audioPlayer.AudioStopPlay();

            AudioManager.Instance.MuteMusic(AudioGame.musicMute);
            // This sets the controller's nextPlotID to 0 and _isFinish. The forwarded "OnClick"
            // then passes the controller's guards and reaches the finishing branch of
            // showNextPlot.
            DramaUIController.current.ShowPlotType(0, _plotData.postPlot);
            DramaUIController.current.gameObject.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
            // The unused-asset unload is delayed by one frame, after the closing work has run.
            BootScript.Instance.DelayActionForFrames(()=>{
                Assets.Core.Helper.DRAVEVANHelper.UnloadUnuseAndGC(false);
            },1);
        }
        else
        {
            ResetCgDialog(GameLayer.DramaSystem.GetPlotDataById(_plotData.postPlot));
        }
    }
}
