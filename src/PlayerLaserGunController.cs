/*
 * Drives a held laser. Each FireHandler call with canFire true shows the beam and scales its width
 * and damage by gunLevel. It then sphere-casts forward for an enemy and draws the line either to
 * the hit or to 15 units out. Damage is applied at most once per demageInterval, and a false call
 * hides the container and clears the line.
 */
using QFramework;
using UnityEngine;

// 激光
public class PlayerLaserGunController : PlayerFireGunController
{
    private AudioSource audioFire;

    public LineRenderer lineRenderer;
    public Transform endEffect;
    public Transform laserContainer;
    public int demage = 10;
    private float lastDemageTime;
    private float demageInterval = 0.1f;

    private void Awake() {
        audioFire = GetComponent<AudioSource>();
        laserContainer = CustomExtendMethod.GetChildByName(this.transform, "LaserContainer");
    }
    private void OnEnable() {
        laserContainer.gameObject.SetActive(false);
    }

    public override void FireHandler(bool canFire) {
        if (!canFire)
        {
            laserContainer.gameObject.SetActive(false);
            // Setting zero points removes any beam left over from the previous call.
            lineRenderer.positionCount = 0;
            return;
        }
        // Width is 0.2 per level and damage is 7 per level, so level 3 gives a width of 0.6 and 21
        // damage per tick.
        lineRenderer.startWidth = 0.2f * FightPlayerInfoManager.Instance.gunLevel;
        lineRenderer.endWidth = 0.2f * FightPlayerInfoManager.Instance.gunLevel;

        demage = 7 * FightPlayerInfoManager.Instance.gunLevel;

        laserContainer.gameObject.SetActive(true);

        RaycastHit hit;
        
        // Casts a sphere of radius 0.5 for 15 units, hitting only colliders on the EnemyPlane
        // layer.
        if(Physics.SphereCast(transform.position, 0.5f, transform.forward, out hit, 15f, 1 << LayerMask.NameToLayer("EnemyPlane"))){
            // 激光生成的位置
            var hitPosition = new Vector3(transform.position.x, transform.position.y, hit.point.z);

            // The end point keeps the gun's x and y and takes only the hit's z. This keeps the
            // beam straight ahead even when the sphere clips an enemy off-axis.
            endEffect.transform.position = hitPosition;
            lineRenderer.positionCount = 2;

            lineRenderer.SetPosition(0, Vector3.zero);
            // InverseTransformPoint gives the end point relative to this transform, and the line
            // starts at this transform's own origin.
            lineRenderer.SetPosition(1, transform.InverseTransformPoint(hitPosition));

            // Hits beyond z 6 are drawn but deal no damage.
            if(hit.point.z < 6){
                var enemyController = hit.transform.gameObject.GetComponent<EnemyController>();
                // More than 0.1 s must pass between ticks. The timer is shared across all enemies,
                // so switching target does not reset it.
                if(Time.time - lastDemageTime > demageInterval){
                    enemyController.OnDemage(demage);
                    lastDemageTime = Time.time;
                }
            }
        }else{
            // With no hit, the beam ends 15 units out, matching the cast length.
            var hitPosition = transform.position + transform.forward.normalized * 15f;
            endEffect.transform.position = hitPosition;
            lineRenderer.positionCount = 2;

            lineRenderer.SetPosition(0, Vector3.zero);
            lineRenderer.SetPosition(1, transform.InverseTransformPoint(hitPosition));
        }
    }

    protected override void PlayFireAudio()
    {
        if(audioFire != null){
            audioFire.Play();
        }
    }
}
