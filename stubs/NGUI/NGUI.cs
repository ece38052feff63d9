// Replacement for the NGUI interface kit: the widgets, tweens and sound helper the game uses.
// Plain where NGUI would render or play sound; tweens run on real time, as NGUI's do, so a window
// still slides while Time.timeScale is 0.
using UnityEngine;

public class UIWidget : MonoBehaviour {
  public float alpha = 1;
}

public class UILabel : UIWidget {
  public string text = "";
  public UIFont font;
}

public class UISprite : UIWidget {
  public string spriteName;
  public float fillAmount = 1;
  public void MarkAsChanged() { }
}

public class UITexture : UIWidget {
  public Texture mainTexture;
}

public class UIFont : MonoBehaviour { }

public class UIButton : MonoBehaviour { }

// Moves its factor from 0 to 1 (forward) or back over duration real seconds once played.
public abstract class UITweener : MonoBehaviour {
  public float duration = 0.5f;
  float factor;
  bool playing, forward = true;
  float lastTime;

  public void Play(bool forward) {
    this.forward = forward;
    playing = true;
    lastTime = Time.realtimeSinceStartup;
  }

  public void Reset() {
    factor = forward ? 0 : 1;
    Apply(factor);
  }

  void Update() {
    if (!playing) return;
    factor = Mathf.Clamp(factor + (Time.realtimeSinceStartup - lastTime) / duration * (forward ? 1 : -1), 0, 1);
    lastTime = Time.realtimeSinceStartup;
    playing = forward ? factor < 1 : factor > 0;
    Apply(factor);
  }

  protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener {
  public Vector3 from, to;
  protected override void Apply(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener {
  public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
  protected override void Apply(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener {
  public float from = 1, to = 1;
  protected override void Apply(float factor) { GetComponent<UIWidget>().alpha = from + (to - from) * factor; }
}

public static class NGUITools {
  // Nothing is played: a clip is logged by name.
  public static AudioSource PlaySound(AudioClip clip, float volume, bool loop) {
    if (clip != null) Debug.Log("NGUITools: sound " + clip.name + " played");
    return null;
  }
}
