/*
 * Sequences fly-through rings. The static currentId names the one active ring; a plane contact on
 * that ring plays a sound, dims it and increments currentId, so the ring with the next id lights
 * up on its next physics step. Each ring detects gaining or losing that turn by comparing
 * isCurrent with lastCurrent, then swaps LoopManager's materials and its MeshRadar registration.
 * Beacons skip this sequencing and stay registered. Because currentId, highestId and
 * did_get_all_loops are static, reset must run before a new level's rings start.
 */
using UnityEngine;
using System;

public class LoopScript : MonoBehaviour
{

    public GameObject innerRing;
    public GameObject outerRing;
    /// <summary>
    /// Largest non-beacon id seen in Start, shared by all rings.
    /// </summary>
    public static int highestId = 0;
    public int id;
    public bool isLast;
    public bool isLanding;
    public bool isBeacon;

    /// <summary>
    /// Recomputed from currentId in both Update and FixedUpdate.
    /// </summary>
    [HideInInspector]
    public bool isCurrent;
    public static int currentId = 0;

    /// <summary>
    /// Set from checkCurrent when the current isLast ring is touched.
    /// </summary>
    public static bool did_get_all_loops = false;

    public static void reset()
    {
        currentId = 0;
        did_get_all_loops = false;
        highestId = 0;
    }
    private float totalTime = 0;
    private bool lastCurrent;
    private bool shownReverseHint;
    /// <summary>
    /// Non-beacon rings start dimmed and are registered on the radar with different arguments from
    /// beacons.
    /// </summary>
    void Start()
    {
        if (isBeacon)
        {
            MeshRadar.registerTarget(gameObject);
        }
        else
        {
            deactivateMe();
            MeshRadar.registerTarget(gameObject, false, false, false, true);
            if (id > highestId)
            {
                highestId = id;
            }
        }
    }
    public bool checkCurrent()
    {
        return id == currentId;
    }
    private float scaleVal = 1;
    void FixedUpdate()
    {
        if (!isBeacon)
        {
            isCurrent = checkCurrent();
            // On becoming current the ring lights up and is re-registered on the radar; on losing
            // it, it dims and is removed.
            if (isCurrent && !lastCurrent)
            {
                activateMe();
                MeshRadar.removeTarget(gameObject);
                MeshRadar.registerTarget(gameObject, true);
            }
            else if (lastCurrent && !isCurrent)
            {
                deactivateMe();
                MeshRadar.removeTarget(gameObject);
            }

            if (isCurrent && outerRing != null)
            {
                // Pulse: scale is 1 + |sin(2t)| * 0.2, between 1 and 1.2 (t 0.785 s gives about
                // 1.2), with a spin of 30 degrees per second; totalTime carries over between
                // activations.
                totalTime += Time.fixedDeltaTime;
                scaleVal = 1 + Mathf.Abs(Mathf.Sin(totalTime * 2) * 0.2f);
                outerRing.transform.localScale = new Vector3(scaleVal, scaleVal, 1f);
                outerRing.transform.localEulerAngles = new Vector3(0, 0, totalTime * 30);
            }

        }
        lastCurrent = isCurrent;
    }

    private void activateMe()
    {
        if (outerRing)
        {
            outerRing.SetActive(true);
            // Material swaps require LoopManager.self; without it only visibility changes.
            if (outerRing.renderer && outerRing.renderer.material && LoopManager.self)
            {
                outerRing.renderer.material = LoopManager.self.mat_loop_enabled;
            }
        }

        if (innerRing && innerRing.renderer && innerRing.renderer.material && LoopManager.self)
        {
            innerRing.renderer.material = LoopManager.self.mat_loop_enabled;
            // Children named arrow, in any case, keep their material and are only shown.
            foreach (Transform t in innerRing.transform)
            {
                if (t.renderer && LoopManager.self && t.name.ToLower() != "arrow")
                {
                    t.renderer.material = LoopManager.self.mat_loop_enabled;
                }

                if (t.name.ToLower() == "arrow")
                    t.gameObject.SetActive(true);
            }
        }
    }
    private void deactivateMe()
    {

        if (outerRing)
        {
            outerRing.SetActive(false);
            if (outerRing.renderer && LoopManager.self)
                outerRing.renderer.material = LoopManager.self.mat_loop_disabled;
        }

        if (innerRing)
        {
            if (!isBeacon)
            {
                if (innerRing && innerRing.renderer && innerRing.renderer.material && LoopManager.self != null)
                {
                    innerRing.renderer.material = LoopManager.self.mat_loop_disabled;
                    foreach (Transform t in innerRing.transform)
                    {
                        if (t.renderer && LoopManager.self && t.name.ToLower() != "arrow")
                        {
                            t.renderer.material = LoopManager.self.mat_loop_disabled;
                        }

                        if (t.name.ToLower() == "arrow")
                            t.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Beacons instead shrink the inner ring to a fifth; each further call shrinks it
                // again.
                innerRing.transform.localScale *= 0.2f;
            }

            // Emission off and stop for whichever particle component the inner ring has.
            if (innerRing.particleSystem)
            {
                innerRing.particleSystem.enableEmission = false;
            }
            if (innerRing.particleSystem)
            {
                innerRing.particleSystem.Stop();
            }
            if (innerRing.particleEmitter)
            {
                innerRing.particleEmitter.enabled = false;
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Keeps isCurrent fresh between physics steps for planeContact.
        isCurrent = checkCurrent();
    }

    /// <summary>
    /// Counts only for the current non-beacon ring while Motorcycle_Controller.self exists. Landing
    /// rings never advance currentId; others pop, dim and pass the turn to the next id.
    /// </summary>
    public void planeContact()
    {
        if (isBeacon)
        {

        }
        else if (isCurrent && Motorcycle_Controller.self != null)
        {
            if (isLast)
            {
                did_get_all_loops = checkCurrent();
            }

            if (isLanding)
            {
                Debug.Log("turn the landing flag off... use BoardingTrigger which interacts with LevelScript");
            }
            else
            {
                SoundHandler.playClip(SoundHandler.self.clip_pop, true);
                deactivateMe();
                currentId++;
            }
        }
    }
}
