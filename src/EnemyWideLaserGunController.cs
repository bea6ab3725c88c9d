/*
 * Drives a wide laser. After StartFire it shows the laser container with an empty line for
 * laserReadyFrameCount frames. For the next laserLastFrameCount frames it draws a 15-unit beam
 * along forward and sphere-casts for the player plane each frame, dealing damage on a hit, and
 * then stops.
 */
using UnityEngine;
/// <summary>
/// 宽度激光
/// </summary>
public class EnemyWideLaserGunController : EnemyFireGunController
{
    private bool isFiring;

    public int demage = 10;
    public float laserWidth = 1.5f;
    public int laserReadyFrameCount = 100;
    public int laserLastFrameCount = 150;
    public LineRenderer lineRenderer;
    public Transform laserContainer;

    private int frameCount = 0;

    private void Awake()
    {
        laserContainer = CustomExtendMethod.GetChildByName(this.transform, "LaserContainer");
    }

    private void OnEnable()
    {
        StopFire();
        laserContainer.gameObject.SetActive(false);
    }

    public override void StartFire()
    {
        isFiring = true;
        frameCount = 0;
    }

    public override void StopFire()
    {
        isFiring = false;
        frameCount = 0;
    }

    private void Update()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (!isFiring)
        {
            laserContainer.gameObject.SetActive(false);
            return;
        }

        FireHandler(frameCount);
        frameCount++;
    }

    private void FireHandler(int frameCount)
    {
        laserContainer.gameObject.SetActive(true);
        if (frameCount<laserReadyFrameCount)
        {
            // Zero points keep the beam invisible during the charge-up frames, while the container
            // stays visible.
            lineRenderer.positionCount = 0;
        }
        else if(frameCount<laserReadyFrameCount+ laserLastFrameCount)
        {
            lineRenderer.startWidth = laserWidth;
            lineRenderer.endWidth = laserWidth;
            // demage is set back to 10 on every beam frame, replacing any value set in the
            // Inspector.
            demage = 10;
            Vector3 targetPoint = this.transform.position + this.transform.forward.normalized * 15;
            lineRenderer.positionCount = 2;
            lineRenderer.SetPosition(0, Vector3.zero);
            // The end point is converted into this transform's local space, matching the local
            // origin at index 0.
            lineRenderer.SetPosition(1, this.transform.InverseTransformPoint(targetPoint));

            // The cast radius is laserWidth·0.4, which is 0.6 by default. It covers the same 15
            // units and hits only the PlayerPlane layer.
            if (Physics.SphereCast(this.transform.position, laserWidth*0.4f, this.transform.forward, out var hit, 15, 1 << (LayerMask.NameToLayer("PlayerPlane"))) == true)
            {
                // Damage applies on every beam frame that hits, scaled by demageRate/100; a
                // demageRate of 100 gives 10.
                PlayerPlaneController.Instance.OnDemage(demage* StageManager.Instance.demageRate/100);
            }
        }

        // With the defaults, the beam ends and StopFire runs at frame 250.
        if (frameCount >= laserReadyFrameCount+ laserLastFrameCount)
        {
            StopFire();
        }
    }
}
