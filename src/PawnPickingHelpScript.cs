/*
 * Shows a one-time pawn-picking hint on non-desktop platforms and bounces its two arrows sideways
 * around their starting positions. Awake records each arrow's local X, then OnEnable places the
 * arrows and decides whether to show the hint or deactivate the whole object. A stored preference
 * value above zero, written by the don't-show button, suppresses the hint on later enables.
 */
using UnityEngine;
using UnityEngine.UI;

public class PawnPickingHelpScript : MonoBehaviour {

    public GameObject PickingHelpObject;
    public GameObject PickingHelpDontShowObject;

    public GameObject ArrowLeftObject;
    public GameObject ArrowRightObject;

    private float startArrowLeftX;
    private float startArrowRightX;

    public float ArrowBounceSpeed = 1.0f;
    public float ArrowBounceRange = 3.0f;

    private static string SettingKey = "SHOW_PAWN_PICKING_HELP";

    /// <summary>
    /// Runs before OnEnable, so the bounce is always measured from the arrows' positions in the
    /// scene rather than from an already-offset position.
    /// </summary>
    void Awake() {
        if (ArrowLeftObject != null) {
            startArrowLeftX = ArrowLeftObject.transform.localPosition.x;
        }

        if (ArrowRightObject != null) {
            startArrowRightX = ArrowRightObject.transform.localPosition.x;
        }
    }

    /// <summary>
    /// Positions the arrows right away so the first visible frame already matches the animation
    /// instead of the resting layout.
    /// </summary>
    void OnEnable() {
        if (ArrowLeftObject != null && ArrowRightObject != null) {
            UpdateArrowsMovement();
        }

        ShowIfNeeded();
    }

    private void ShowIfNeeded() {
        bool show = true;

        if (PlayerPrefs.HasKey(SettingKey)) {
            int shouldShow = PlayerPrefs.GetInt(SettingKey);
            if (shouldShow > 0) {
                show = false;
            }
        }

        if (PlatformSpecificManager.IsDesktopPlatform()) {
            show = false;
        }

        if (show) {
            PickingHelpObject.SetActive(true);
            PickingHelpDontShowObject.SetActive(false);
        }
        else {
            // Hiding deactivates this object, so Update stops and the check runs again only when
            // something re-enables it.
            gameObject.SetActive(false);
        }
    }

    void Update() {
        UpdateArrowsMovement();
    }

    void UpdateArrowsMovement() {
        UpdateArrowMovement(ArrowLeftObject, startArrowLeftX);
        UpdateArrowMovement(ArrowRightObject, startArrowRightX);
    }

    void UpdateArrowMovement(GameObject arrowObject, float startPosition) {
        if (arrowObject != null) {
            // The sign of the start X mirrors the motion so both arrows move outward and inward
            // together; with start -50 and range 3 the left arrow swings between -51.5 and -48.5.
            // Mathf.Sign returns 1 for a start X of 0.
            float newX = startPosition + (Mathf.Sign(startPosition) * ((Mathf.Sin(Time.time * ArrowBounceSpeed)) * (ArrowBounceRange/2.0f)));
            Vector3 newPosition = arrowObject.transform.localPosition;
            newPosition.x = newX;
            arrowObject.transform.localPosition = newPosition;
        }
    }

    public void DidPressButtonCloseTooltip() {
        // Swaps the hint for the don't-show prompt instead of closing; the preference is written
        // only by the don't-show button.
        PickingHelpDontShowObject.SetActive(true);
        PickingHelpObject.SetActive(false);
    }

    public void DidPressButtonCloseDismiss() {
        gameObject.SetActive(false);
    }

    public void DidPressButtonDontShowDismiss() {
        PlayerPrefs.SetInt(SettingKey, 1);
        PlayerPrefs.Save();

        gameObject.SetActive(false);
    }
}
