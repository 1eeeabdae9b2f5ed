/*
 * Drives a spectator camera that circles a randomly chosen Life object and, in VR mode, splits
 * into two side-by-side eye views. Start reads the VR flag from player preferences into
 * ServerSetting and clones the camera as a right eye 0.1 units to the right. Update first yields
 * to any other enabled camera, then every ten seconds picks a new target and places the rig behind
 * it.
 */
using UnityEngine;

public class LevelCamera : MonoBehaviour {
    Transform target;
    /// <summary>
    /// Static so other code can read the last watched point; when the target is destroyed the old
    /// position is kept.
    /// </summary>
    public static Vector3 target_pos;
    float tgt_cheng_time = 10;
    /// <summary>
    /// Starts equal to the interval, so the first active Update picks a target at once.
    /// </summary>
    float t1 = 10;
    void Start() {
        if (PlayerPrefs.GetInt("VRMode") == 0) {
            ServerSetting.vr_mode = false;
        } else {
            ServerSetting.vr_mode = true;
        }
        target_pos = transform.position;
        if (ServerSetting.vr_mode) {
            Transform tr = (Transform)Instantiate(transform, transform.position + transform.right * 0.1f, transform.rotation);
            // The clone copies every component, so its own LevelCamera and AudioListener are
            // removed to leave one controller and one listener.
            Destroy(tr.GetComponent<LevelCamera>());
            Destroy(tr.GetComponent<AudioListener>());
            tr.GetComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
            GetComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
            tr.SetParent(transform);
        }
    }
    void Update() {
        int cams_count = 0;
        foreach (Camera cam in Camera.allCameras) {
            if (cam.enabled && cam.transform.root != transform.root) {
                cams_count++;
            }
        }
        // An enabled camera outside this rig, such as a spawned player's, switches this spectator
        // rig and its listener off until that camera goes away.
        if (cams_count > 0) {
            Camera[] cameras = GetComponentsInChildren<Camera>();
            foreach (Camera cam in cameras) {
                cam.enabled = false;
            }
            GetComponent<AudioListener>().enabled = false;
            return;
        } else {
            Camera[] cameras = GetComponentsInChildren<Camera>();
            foreach (Camera cam in cameras) {
                cam.enabled = true;
            }
            GetComponent<AudioListener>().enabled = true;
        }

        t1 += Time.deltaTime;
        if (t1 > tgt_cheng_time) {
            t1 = 0;
            Life[] objs = FindObjectsOfType<Life>();
            if (objs.Length > 0) {
                target = objs[Random.Range(0, objs.Length)].transform;
            }
        }
        if (target) {
            target_pos = target.position;
        }
        transform.Rotate(Vector3.up, 5f * Time.deltaTime, Space.World);
        // The rig sits 1.5 above the target and 3 back along its forward axis, which turns 5
        // degrees per second, so the view orbits the target.
        transform.position = target_pos + Vector3.up * 1.5f - transform.forward * 3f;
    }
}
