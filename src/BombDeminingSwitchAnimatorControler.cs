/*
 * Swaps an Animator's controller for a temporary one without a visible jump, by snapshotting every
 * humanoid bone rotation plus the object's position and angles and reapplying them after each
 * swap. SwitchAnimator must be called first, since it stores the callbacks and the previous
 * controller. OnEndSitDownKnee and OnEndStendingUp then run those callbacks, and the stand-up path
 * swaps back and destroys the component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BombDeminingSwitchAnimatorControler : MonoBehaviour
{
    [Serializable]
    public class DataBone
    {
        public HumanBodyBones humanBodyBones;
        public Quaternion localRotation;

        public DataBone(Transform transform, HumanBodyBones humanBodyBones)
        {
            this.humanBodyBones = humanBodyBones;
            // Stores the bone's world rotation, which Set writes back as a world rotation.
            localRotation = transform.rotation;
        }

        public void Set(Transform transform)
        {
            transform.rotation = localRotation;
        }
    }
    
    private RuntimeAnimatorController _lastAnimatorController;

    private UnityAction onSitDownKnee;
    private UnityAction onStandingup;

    private Vector3 lastEulerangles;
    private Vector3 lastPosition;

    private List<DataBone> listBones = new List<DataBone>();

    public void SaveBones()
    {
        // Replacing the list means only the latest call's pose is restored; position and angles
        // change only in SaveLastCoordinate, so they stay as captured in SwitchAnimator.
        listBones = new List<DataBone>();

        Animator animator = GetComponent<Animator>();
        Array enumValues = Enum.GetValues(typeof(HumanBodyBones));
        for (int i = 0; i < enumValues.Length - 1; i++)
        {
            // Casting the loop index assumes the enum values are 0..N-1; the last value LastBone
            // is no bone and is left out of the loop.
            HumanBodyBones enumElement = (HumanBodyBones)i;

            Transform bone = animator.GetBoneTransform(enumElement);

            // Unity's bool conversion skips bones the avatar does not map, for which
            // GetBoneTransform returns null.
            if (bone == true)
            {
                listBones.Add(new DataBone(bone, enumElement));
            }
        }
    }

    private void RestoreBones()
    {
        Animator animator = GetComponent<Animator>();
        foreach (DataBone dataBone in listBones)
        {
           Transform bone = animator.GetBoneTransform(dataBone.humanBodyBones);
           dataBone.Set(bone);
        }
    }

    private void SaveLastCoordinate()
    {
        SaveBones();

        lastEulerangles = transform.eulerAngles;
        lastPosition = transform.position;
    }

    private void RestoreLastCoordinate()
    {
        RestoreBones();

        transform.eulerAngles = lastEulerangles;
        transform.position = lastPosition;
    }

    public void SwitchAnimator(RuntimeAnimatorController animatorController, UnityAction onSitDownKnee, UnityAction onStandingup)
    {
        this.onSitDownKnee = onSitDownKnee;
        this.onStandingup = onStandingup;

        _lastAnimatorController = GetComponent<Animator>().runtimeAnimatorController;

        SaveLastCoordinate();

        GetComponent<Animator>().runtimeAnimatorController = animatorController;

        // Reapplies the snapshot taken before the swap, so the body keeps the pose and place it
        // had under the old controller.
        RestoreLastCoordinate();
    }

    public void StendingUp()
    {
        GetComponent<Animator>().SetTrigger("Standingup");
    }

    public void FastBackSwitch()
    {
        GetComponent<Animator>().runtimeAnimatorController = _lastAnimatorController;

        RestoreLastCoordinate();
    }

    public void OnEndSitDownKnee()
    {
        onSitDownKnee();
    }

    public void OnEndStendingUp()
    {
        // Order matters: restore the old controller and pose, run the caller's callback, then
        // remove this component.
        GetComponent<Animator>().runtimeAnimatorController = _lastAnimatorController;

        RestoreLastCoordinate();

        onStandingup();

        Destroy(this);
    }
}
