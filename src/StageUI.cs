/*
 * Plays a short reward animation over the score for six stage events: stages 1 to 3 show one to
 * three stars, and stages 4 to 6 show one to three crowns. Start records each icon's starting
 * world position and a horizontal spacing, then subscribes the handlers to ListenerManager.
 * OnDestroy removes them again. Each handler shows the container and fades the score text out. It
 * pops the newest icon (scale 1 to 2 to 1) and slides the earlier icons sideways into view. Then
 * it fades every icon out, fades the score back in and hides the container. DisapparedStage ends
 * the display early with 0.2s fades.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StageUI : MonoBehaviour
{
    /// <summary>
    /// Container for the icons; each handler activates it first, and the last callback in each
    /// chain deactivates it.
    /// </summary>
    public GameObject subgameObject;
    /// <summary>
    /// Faded to 0 when a handler starts and back to 1 at the end of each chain.
    /// </summary>
    public Text Scoretext;
    public Image Star1;
    public Image Star2;
    public Image Star3;
    public Image Crown1;
    public Image Crown2;
    public Image Crown3;
    /// <summary>
    /// Horizontal spacing between icons, set once in Start from the screen height.
    /// </summary>
    float offset;
    /// <summary>
    /// Starting world positions captured in Start. Handlers snap icons back to them before
    /// animating, so repeated events begin from the same layout. If a handler is called directly
    /// before Start, icons move to Vector3.zero.
    /// </summary>
    Vector3 Star1_OriginalTransform = Vector3.zero;
    Vector3 Star2_OriginalTransform = Vector3.zero;
    Vector3 Star3_OriginalTransform = Vector3.zero;
    Vector3 Crown1_OriginalTransform = Vector3.zero;
    Vector3 Crown2_OriginalTransform = Vector3.zero;
    Vector3 Crown3_OriginalTransform = Vector3.zero;


    /// <summary>
    /// Binds each of the six ListenerManager events to its handler. Start calls this only after the
    /// positions and offset are ready.
    /// </summary>
    private void Subscribe()
    {
        ListenerManager.OnStage1.AddListener(OnStage1);
        ListenerManager.OnStage2.AddListener(OnStage2);
        ListenerManager.OnStage3.AddListener(OnStage3);
        ListenerManager.OnStage4.AddListener(OnStage4);
        ListenerManager.OnStage5.AddListener(OnStage5);
        ListenerManager.OnStage6.AddListener(OnStage6);
    }

    /// <summary>
    /// Removes the same method groups that Subscribe added, so the events no longer call this
    /// component.
    /// </summary>
    private void DeSubscribe()
    {
        ListenerManager.OnStage1.RemoveListener(OnStage1);
        ListenerManager.OnStage2.RemoveListener(OnStage2);
        ListenerManager.OnStage3.RemoveListener(OnStage3);
        ListenerManager.OnStage4.RemoveListener(OnStage4);
        ListenerManager.OnStage5.RemoveListener(OnStage5);
        ListenerManager.OnStage6.RemoveListener(OnStage6);
    }

    /// <summary>
    /// Timeline: 0.3s grow to scale 2, then 0.5s shrink back. After a further 0.6s the star fades
    /// over 0.4s, and at 1.2s the score is back and the container is hidden, about 2.0s in all.
    /// </summary>
    public void OnStage1()
    {
        subgameObject.SetActive(true);

        Star1.gameObject.SetActive(true);
        Star2.gameObject.SetActive(false);
        Star3.gameObject.SetActive(false);
        Crown1.gameObject.SetActive(false);
        Crown2.gameObject.SetActive(false);
        Crown3.gameObject.SetActive(false);

        Scoretext.DOFade(0, 0.2f);
        // Snaps alpha to 0.2 so the pop starts faint, then fades to full over 0.3s alongside the
        // grow.
        Star1.DOFade(0.2f, 0);
        Star1.DOFade(1, 0.3f);
        Star1.transform.DOMove(Star1_OriginalTransform, 0);
        Star1.transform.DOScale(1, 0);
        // Each later step is nested in onComplete, so it starts only after the previous tween
        // ends.
        Star1.transform.DOScale(2, 0.3f).onComplete = () =>
         {
             Star1.transform.DOScale(1, 0.5f).onComplete = () =>
             {
                 Star1.DOFade(0, 0.4f).SetDelay(0.6f);
                 // A 1s delay with a 0.2s fade ends just after the 0.6s + 0.4s icon fade, so the
                 // container hides once the icons are gone.
                 Scoretext.DOFade(1, 0.2f).SetDelay(1).onComplete = () =>
                {
                    subgameObject.SetActive(false);
                };
             };
         };
    }
    /// <summary>
    /// Adds a second star to the one-star layout: Star2 pops at its own origin while Star1 starts
    /// invisible at its origin.
    /// </summary>
    public void OnStage2()
    {
        subgameObject.SetActive(true);

        Star1.gameObject.SetActive(true);
        Star2.gameObject.SetActive(true);
        Star3.gameObject.SetActive(false);
        Crown1.gameObject.SetActive(false);
        Crown2.gameObject.SetActive(false);
        Crown3.gameObject.SetActive(false);

        Scoretext.DOFade(0, 0.2f);
        // Star1 is hidden until Star2 reaches full size, so it appears only as it slides aside.
        Star1.DOFade(0, 0);
        Star1.transform.DOMove(Star1_OriginalTransform, 0);
        Star1.transform.DOScale(1, 0);

        Star2.DOFade(0.2f, 0);
        Star2.DOFade(1, 0.3f);
        Star2.transform.DOMove(Star2_OriginalTransform, 0);
        Star2.transform.DOScale(1, 0);
        Star2.transform.DOScale(2, 0.3f).onComplete = () =>
         {
             // Star1 moves left by offset from its origin while fading in, e.g. x 540 with offset
             // 108 ends at 432.
             Star1.transform.DOMove(new Vector3(Star1_OriginalTransform.x - offset, Star1_OriginalTransform.y, Star1_OriginalTransform.z), 0.4f);
             Star1.DOFade(1, 0.4f);
             Star2.transform.DOScale(1, 0.5f).onComplete = () =>
              {
                  Star2.DOFade(0, 0.4f).SetDelay(0.6f);
                  // Both stars share the same delay and duration, so they vanish together.
                  Star1.DOFade(0, 0.4f).SetDelay(0.6f);
                  Scoretext.DOFade(1, 0.2f).SetDelay(1).onComplete = () =>
                {
                    subgameObject.SetActive(false);
                };
              };
         };
    }
    /// <summary>
    /// Star1 starts already shifted left by offset, and Star2 starts at its origin, both invisible;
    /// Star3 then pops at its origin.
    /// </summary>
    public void OnStage3()
    {
        subgameObject.SetActive(true);

        Star1.gameObject.SetActive(true);
        Star2.gameObject.SetActive(true);
        Star3.gameObject.SetActive(true);
        Crown1.gameObject.SetActive(false);
        Crown2.gameObject.SetActive(false);
        Crown3.gameObject.SetActive(false);

        Scoretext.DOFade(0, 0.2f);
        Star1.DOFade(0, 0);
        Star1.transform.DOMove(new Vector3(Star1_OriginalTransform.x - offset, Star1_OriginalTransform.y, Star1_OriginalTransform.z), 0);
        Star1.transform.DOScale(1, 0);

        Star2.DOFade(0, 0);
        Star2.transform.DOMove(Star2_OriginalTransform, 0);
        Star2.transform.DOScale(1, 0);

        Star3.DOFade(0.2f, 0);
        Star3.DOFade(1, 0.3f);
        Star3.transform.DOMove(Star3_OriginalTransform, 0);
        Star3.transform.DOScale(1, 0);
        Star3.transform.DOScale(2, 0.3f).onComplete = () =>
         {

             Star1.DOFade(1, 0.4f);
             // Star2 slides to Star1's original x plus offset, computed from Star1's origin rather
             // than Star2's.
             Star2.transform.DOMove(new Vector3(Star1_OriginalTransform.x + offset, Star1_OriginalTransform.y, Star1_OriginalTransform.z), 0.4f);
             Star2.DOFade(1, 0.4f);
             Star3.transform.DOScale(1, 0.5f).onComplete = () =>
              {
                  Star3.DOFade(0, 0.4f).SetDelay(0.6f);
                  Star2.DOFade(0, 0.4f).SetDelay(0.6f);
                  Star1.DOFade(0, 0.4f).SetDelay(0.6f);
                  Scoretext.DOFade(1, 0.2f).SetDelay(1).onComplete = () =>
                {
                    subgameObject.SetActive(false);
                };
              };
         };


    }

    /// <summary>
    /// Same sequence as OnStage1, using Crown1 with all stars hidden.
    /// </summary>
    public void OnStage4()
    {
        subgameObject.SetActive(true);


        Star1.gameObject.SetActive(false);
        Star2.gameObject.SetActive(false);
        Star3.gameObject.SetActive(false);
        Crown1.gameObject.SetActive(true);
        Crown2.gameObject.SetActive(false);
        Crown3.gameObject.SetActive(false);

        Scoretext.DOFade(0, 0.2f);
        Crown1.DOFade(0.2f, 0);
        Crown1.DOFade(1, 0.3f);
        Crown1.transform.DOMove(Crown1_OriginalTransform, 0);
        Crown1.transform.DOScale(1, 0);
        Crown1.transform.DOScale(2, 0.3f).onComplete = () =>
         {
             Crown1.transform.DOScale(1, 0.5f).onComplete = () =>
             {
                 Crown1.DOFade(0, 0.4f).SetDelay(0.6f);
                 Scoretext.DOFade(1, 0.2f).SetDelay(1).onComplete = () =>
                {
                    subgameObject.SetActive(false);
                };
             };
         };
    }
    /// <summary>
    /// Same sequence as OnStage2, using Crown1 and Crown2: Crown2 pops while Crown1 slides left by
    /// offset.
    /// </summary>
    public void OnStage5()
    {
        subgameObject.SetActive(true);

        Star1.gameObject.SetActive(false);
        Star2.gameObject.SetActive(false);
        Star3.gameObject.SetActive(false);
        Crown1.gameObject.SetActive(true);
        Crown2.gameObject.SetActive(true);
        Crown3.gameObject.SetActive(false);

        Scoretext.DOFade(0, 0.2f);
        Crown1.DOFade(0, 0);
        Crown1.transform.DOMove(Crown1_OriginalTransform, 0);
        Crown1.transform.DOScale(1, 0);

        Crown2.DOFade(0.2f, 0);
        Crown2.DOFade(1, 0.3f);
        Crown2.transform.DOMove(Crown2_OriginalTransform, 0);
        Crown2.transform.DOScale(1, 0);
        Crown2.transform.DOScale(2, 0.3f).onComplete = () =>
         {
             Crown1.transform.DOMove(new Vector3(Crown1_OriginalTransform.x - offset, Crown1_OriginalTransform.y, Crown1_OriginalTransform.z), 0.4f);
             Crown1.DOFade(1, 0.4f);
             Crown2.transform.DOScale(1, 0.5f).onComplete = () =>
              {
                  Crown2.DOFade(0, 0.4f).SetDelay(0.6f);
                  Crown1.DOFade(0, 0.4f).SetDelay(0.6f);
                  Scoretext.DOFade(1, 0.2f).SetDelay(1).onComplete = () =>
                {
                    subgameObject.SetActive(false);
                };
              };
         };
    }

    /// <summary>
    /// Same sequence as OnStage3, using the crowns: Crown1 starts left of its origin and Crown3
    /// pops.
    /// </summary>
    public void OnStage6()
    {
        subgameObject.SetActive(true);

        Star1.gameObject.SetActive(false);
        Star2.gameObject.SetActive(false);
        Star3.gameObject.SetActive(false);
        Crown1.gameObject.SetActive(true);
        Crown2.gameObject.SetActive(true);
        Crown3.gameObject.SetActive(true);

        Scoretext.DOFade(0, 0.2f);
        Crown1.DOFade(0, 0);
        Crown1.transform.DOMove(new Vector3(Crown1_OriginalTransform.x - offset, Crown1_OriginalTransform.y, Crown1_OriginalTransform.z), 0);
        Crown1.transform.DOScale(1, 0);

        Crown2.DOFade(0, 0);
        Crown2.transform.DOMove(Crown2_OriginalTransform, 0);
        Crown2.transform.DOScale(1, 0);

        Crown3.DOFade(0.2f, 0);
        Crown3.DOFade(1, 0.3f);
        Crown3.transform.DOMove(Crown3_OriginalTransform, 0);
        Crown3.transform.DOScale(1, 0);
        Crown3.transform.DOScale(2, 0.3f).onComplete = () =>
         {

             Crown1.DOFade(1, 0.4f);
             // Crown2 slides right by offset from its own original x.
             Crown2.transform.DOMove(new Vector3(Crown2_OriginalTransform.x + offset, Crown2_OriginalTransform.y, Crown2_OriginalTransform.z), 0.4f);
             Crown2.DOFade(1, 0.4f);
             Crown3.transform.DOScale(1, 0.5f).onComplete = () =>
              {
                  Crown3.DOFade(0, 0.4f).SetDelay(0.6f);
                  Crown2.DOFade(0, 0.4f).SetDelay(0.6f);
                  Crown1.DOFade(0, 0.4f).SetDelay(0.6f);
                  Scoretext.DOFade(1, 0.2f).SetDelay(1).onComplete = () =>
                {
                    subgameObject.SetActive(false);
                };
              };
         };
    }

    /// <summary>
    /// Ends a display in 0.2s: every icon returns to scale 1 and fades out, each deactivating on
    /// completion, while the score fades back in.
    /// </summary>
    public void DisapparedStage()
    {
        Star1.transform.DOScale(1, 0.2f);
        Star2.transform.DOScale(1, 0.2f);
        Star3.transform.DOScale(1, 0.2f);
        Crown1.transform.DOScale(1, 0.2f);
        Crown2.transform.DOScale(1, 0.2f);
        Crown3.transform.DOScale(1, 0.2f);
        Star1.DOFade(0, 0.2f).onComplete = () => { Star1.gameObject.SetActive(false); };
        Star2.DOFade(0, 0.2f).onComplete = () => { Star2.gameObject.SetActive(false); };
        Star3.DOFade(0, 0.2f).onComplete = () => { Star3.gameObject.SetActive(false); };
        Crown1.DOFade(0, 0.2f).onComplete = () => { Crown1.gameObject.SetActive(false); };
        Crown2.DOFade(0, 0.2f).onComplete = () => { Crown2.gameObject.SetActive(false); };
        Crown3.DOFade(0, 0.2f).onComplete = () => { Crown3.gameObject.SetActive(false); };
        // The container is hidden only once the score fade completes.
        Scoretext.DOFade(1, 0.2f).onComplete = () => { subgameObject.SetActive(false); };
    }

    // Start is called before the first frame update
    void Start()
    {
        // For example, a 1080-pixel screen gives 108, and a 2400-pixel screen gives 240, which the
        // next line caps at 220.
        offset = Screen.height / 10f;
        offset = Mathf.Min(220, offset);

        // Read before any tween runs, so these are the layout positions that all handlers return
        // to.
        Star1_OriginalTransform = Star1.rectTransform.position;
        Star2_OriginalTransform = Star2.rectTransform.position;
        Star3_OriginalTransform = Star3.rectTransform.position;
        Crown1_OriginalTransform = Crown1.rectTransform.position;
        Crown2_OriginalTransform = Crown2.rectTransform.position;
        Crown3_OriginalTransform = Crown3.rectTransform.position;

        // Subscribed last so no event can reach a handler before offset and positions are set.
        Subscribe();
    }



    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Unsubscribes so the events never call into a destroyed component.
        DeSubscribe();
    }


}
