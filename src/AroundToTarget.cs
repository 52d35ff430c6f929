/*
 * Turns this object about the vertical axis toward a target and slides it toward a point fixed by
 * SetTarget; Update does nothing while _target is null.
 */
using UnityEngine;

public class AroundToTarget : MonoBehaviour
{
    [SerializeField]
    private Transform _target;

    public float testAngle;

    public Vector3 _targetPositon;

    [SerializeField]
    private float _speed = 1f;
    private void Update()
    {
        if (_target == null)
        {
            return;
        }

        Vector3 targetPosition = _target.position;
        targetPosition.y = transform.position.y;
        Quaternion lookRotation = Quaternion.LookRotation(targetPosition - transform.position);

        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, _speed * Time.deltaTime);

        testAngle = Quaternion.Angle(transform.rotation, lookRotation);

        transform.position = Vector3.MoveTowards(transform.position, _targetPositon, Time.deltaTime * 0.7f);
    }

    public void SetTarget(Transform target, float speed)
    {
        this._target = target;
        _speed = speed;
        // The point is 0.45 units along the target's own down axis, taken once here; a target at
        // (0,2,0) with no rotation gives (0,1.55,0).
        _targetPositon = target.position + (target.rotation * new Vector3(0f, -1f, 0f).normalized * 0.45f);
    }
}
