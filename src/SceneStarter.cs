/*
 * Runs an intro camera shot for a scene. The camera starts at a narrow field of view, finds the
 * target tagged "Enemy", and either orbits it or closes in on it while typing an objective message
 * letter by letter into a UI Text. Skip widens the view toward CameraFOVatEnd, fades FadeOutImage
 * to opaque and destroys _parentObj after destroyTime. LateUpdate does all camera work, and it
 * runs only once SetTarget has set canStart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneStarter : MonoBehaviour
{
    /// <summary>
    /// Stays false until SetTarget runs, and until then it freezes all of LateUpdate, including the
    /// skip zoom.
    /// </summary>
    public bool canStart = false;
    public Transform target;
    public movements Motion;
    /// <summary>
    /// Distance below which the camera stops closing in on the target.
    /// </summary>
    public float distance = 10f;
    public float moveSpeed = 10f;
    public float rotationSpeed = 10f;
    public float height = 5f;
    public float heightDampSpeed = 5f;



    public enum movements
    {
        RotateArround,
        FollowTarget
    }


    public Text Objective;
    public Image FadeOutImage;
    /// <summary>
    /// Set only by Skip and never cleared. It switches LateUpdate from holding the fade image clear
    /// to zooming out.
    /// </summary>
    private bool isSkip = false;


    [Tooltip("The Game Object that will be deleted when you click on the skip button.")]
    public GameObject _parentObj;
    [Tooltip("The message that displays on game screen.")]
    public string Message = string.Empty;
    [Tooltip("The speed that will display each letter one-by-one.")]
    public float typingSpeed = 0.1f;
    [Tooltip("The AudioClip for each letter displaying.")]
    public AudioClip typingSound;
    [Tooltip("Determines if you will play the typing sound while each letter is displaying.")]
    public bool playTypingSound = true;

    public float CameraFOVatStart = 30f;
    public float CameraFOVatEnd = 80f;

    [Tooltip("The time until the Game Object - your should assign -  get deatroy.")]
    public float destroyTime = 2f;

    // Use this for initialization
    void Start()
    {
        GetComponent<Camera>().fieldOfView = CameraFOVatStart;
        // Aims at the first object tagged "Enemy" unless target was already assigned in the
        // Inspector.
        SetTarget("Enemy", "You have to kill that enemy!");
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (!canStart) return;
        if (isSkip)
        {
            if (GetComponent<Camera>().fieldOfView != CameraFOVatEnd)
            {
                // Lerp with t set to deltaTime closes a fixed fraction of the gap each frame. At
                // 0.02 s per frame, going from 30 toward 80, the first step adds 1 degree (2% of
                // 50), so the zoom eases out.
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, CameraFOVatEnd, Time.deltaTime);
            }

        }
        else
        {
            // A zero-duration fade to alpha 0 each frame keeps the image fully transparent until
            // Skip starts the opposite fade.
            FadeOutImage.CrossFadeAlpha(0, 0, true);
        }

        if (!target)
            return;



        if (Motion == movements.RotateArround)
        {


            // Orbits about the world up axis through the target at rotationSpeed degrees per
            // second.
            transform.RotateAround(target.position, Vector3.up, rotationSpeed * Time.deltaTime);
            float currentHeight = transform.position.y;
            float wantedHeight = target.position.y + height;
            // Height eases toward target height plus height. With heightDampSpeed 5 and a 0.02 s
            // frame, t is 0.1, so each frame covers 10% of the remaining vertical gap.
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDampSpeed * Time.deltaTime);
            if (distance < Vector3.Distance(transform.position, target.position))
            {
                transform.position = Vector3.Lerp(transform.position, target.position, moveSpeed * Time.deltaTime);
            }
            // The Lerp above also moved y, so y is replaced with the smoothed height, and vertical
            // motion follows only the height easing.
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
            transform.LookAt(target.position);


        }
        else if (Motion == movements.FollowTarget)
        {
            float currentHeight = transform.position.y;
            float wantedHeight = target.position.y + height;
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDampSpeed * Time.deltaTime);
            if (distance < Vector3.Distance(transform.position, target.position))
            {
                transform.position = Vector3.Lerp(transform.position, target.position, moveSpeed * Time.deltaTime);
            }
            else
            {
                // Once within distance, moveSpeed drops to 0.5 for good and replaces the Inspector
                // value. Any later approach, such as after the target moves away, is much slower.
                moveSpeed = 0.5f;
            }
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
            transform.LookAt(target.position);
        }

    }

    /// <summary>
    /// Sets the camera's target tag and message to display on screen.
    /// </summary>
    /// <param name="tag">The tag of the target object.</param>
    /// <param name="obj">The message to display.</param>
    public void SetTarget(string tag, string obj)
    {

        if (target == null)
        {
            // Searched only when no target is set. FindWithTag returns null when nothing carries
            // the tag, so a tagged object must exist then or .transform throws.
            target = GameObject.FindWithTag(tag).transform;
        }
        canStart = true;
        // Stops any message still typing, so two messages never append into Objective at the same
        // time.
        StopAllCoroutines();
        StartCoroutine(typeMessage(obj));
    }

    /// <summary>
    /// The Coroutine for typing message one by one.
    /// </summary>
    /// <param name="msg">The message to display on screen.</param>
    IEnumerator typeMessage(string msg)
    {
        // Each character waits typingSpeed before it appears, so the 28-character objective from
        // Start takes about 2.8 s at 0.1.
        Objective.text = string.Empty;
        Message = msg;
        foreach (char c in Message)
        {
            yield return new WaitForSeconds(typingSpeed);
            Objective.text += c;
            // Needs both a clip and the flag, and playing it needs an AudioSource on this object.
            if (typingSound && playTypingSound)
            {
                GetComponent<AudioSource>().PlayOneShot(typingSound);
            }
        }
    }

    /// <summary>
    /// Skips to game and destroy the UI.
    /// </summary>
    public void Skip()
    {
        isSkip = true;
        // Fades the image to opaque over destroyTime, once, ignoring timeScale so the fade still runs
        // when the game is paused.
        FadeOutImage.CrossFadeAlpha(1, destroyTime, true);
        // Uses the same destroyTime as the fade, so the UI is removed as the image reaches full
        // opacity.
        Destroy(_parentObj.gameObject, destroyTime);
    }
}
