/*
 * Flies a rigidbody aircraft from two virtual sticks plus flap and gear switches, and animates its
 * control surfaces, gear, propeller and engine sound. Update runs every frame: it mirrors the
 * pause flag into Time.timeScale, copies stick, flap and gear values from the on-screen controls
 * or from the mustang_keys statics, and steps the flap, gear and door animations. FixedUpdate
 * turns those stored values into torques, lift, thrust, drag and a downward force, eases throttle
 * toward the stick target and drives the prop and sound from it. The collision callbacks keep the
 * flying flag that switches between ground-only and air-only behaviour.
 */
using System;

using UnityEngine;


[Serializable]
public class mustang : MonoBehaviour
{
    public bool rollLeft;

    public bool rollRight;

    public bool pitchUp;

    public bool pitchDown;

    public bool yawLeft;

    public bool yawRight;

    public bool throttleUp;

    public bool throttleDown;

    /// <summary>
    /// Eased engine setting; FixedUpdate moves it 1/80 of the way toward throttleLag each physics
    /// step, so it lags behind the stick.
    /// </summary>
    public float throttle;

    /// <summary>
    /// Throttle times 0.22; thrust is power times 20000, so a full throttle of 200 gives 880000.
    /// </summary>
    public float power;

    /// <summary>
    /// Rigidbody speed sampled each physics step; it scales every control torque, lift, drag and
    /// tyre spin, so the controls have no effect at rest.
    /// </summary>
    public float velAir;

    public GameObject mainCamera;

    public WheelCollider tailwheel;

    public WheelCollider leftwheel;

    public WheelCollider rightwheel;

    public GameObject tailwheelGroup;

    public GameObject leftwheelGroup;

    public GameObject rightwheelGroup;

    public GameObject tailwheelDoor;

    public GameObject leftwheelDoor;

    public GameObject rightwheelDoor;

    public GameObject lefttyre;

    public GameObject righttyre;

    public GameObject prop;

    public GameObject propblur;

    public GameObject aileronL;

    public GameObject aileronR;

    public GameObject elevators;

    public GameObject rudder;

    public GameObject flapL;

    public GameObject flapR;

    /// <summary>
    /// Copied from ButtonPause.paused every frame; while set, time scale is 0 and all four audio
    /// sources are muted.
    /// </summary>
    public bool paused;

    /// <summary>
    /// True when roll angle z is at most 90 or at least 270 degrees; it picks the sign of the
    /// dive-recovery torque.
    /// </summary>
    public bool rightsideUp;

    /// <summary>
    /// Accumulated forward push used only while airborne with throttle under 10; never kept below
    /// 0.
    /// </summary>
    public float glideforce;

    /// <summary>
    /// Cleared by the collision callbacks while there is contact, set when contact ends; starts
    /// false, so the plane counts as grounded until its first contact ends.
    /// </summary>
    public bool flying;

    /// <summary>
    /// Signed pitch recomputed from eulerAngles.x each physics step; the glide force is its only
    /// reader.
    /// </summary>
    public float pitch;

    public float pitchUpStick;

    public float pitchDownStick;

    public float rollRightStick;

    public float rollLeftStick;

    public float yawRightStick;

    public float yawLeftStick;

    public bool gearDown = true;

    public bool flapDown = true;

    public float wheelRot;

    public AudioSource audioIdle1;

    public AudioSource audioIdle2;

    public AudioSource audio1;

    public AudioSource audio2;

    /// <summary>
    /// Starts at 1, so the first loop restart in FixedUpdate comes after 1.5 seconds instead of
    /// 2.5.
    /// </summary>
    public float audioTime = 1;

    public float controlRightX;

    public float controlRightY;

    public float controlLeftX;

    public float controlLeftY;

    /// <summary>
    /// Sensitivities are PlayerPrefs integers divided by 50, so a stored 50 gives 1 and 100 gives
    /// 2.
    /// </summary>
    public float rollSens;

    public float pitchSens;

    public float yawSens;

    /// <summary>
    /// Thrust is withheld until 2 seconds after this time.
    /// </summary>
    public float startTime;

    public GUIText guiLeft;

    /// <summary>
    /// Throttle target, 100 plus the throttle stick, so a stick range of -100 to 100 maps to 0 to
    /// 200; it also drives engine pitch and volume directly.
    /// </summary>
    public float throttleLag;

    public float throttleDiff;

    /// <summary>
    /// Chooses the input source read in Update: false for the on-screen drag controls and switches,
    /// true for mustang_keys.
    /// </summary>
    public bool keyControl;

    /// <summary>
    /// Stick layout from PlayerPrefs: 1 puts roll and pitch on the left stick, 2 on the right; any
    /// other value moves no control surfaces, applies no control torques and leaves throttleLag
    /// unchanged.
    /// </summary>
    public int modeNumber;

    public GUITexture leftControl;

    public GUITexture rightControl;

    public virtual void Start()
    {
        audio1.volume = 0;
        audioIdle1.volume = .3f;
        audioIdle1.Play();
        // A missing PlayerPrefs key reads as 0, which makes that sensitivity 0 and removes that
        // axis's torque.
        rollSens = PlayerPrefs.GetInt("Roll") / 50f;
        pitchSens = PlayerPrefs.GetInt("Pitch") / 50f;
        yawSens = PlayerPrefs.GetInt("Yaw") / 50f;
        // 343 degrees about x equals -17; the pitch calculation in FixedUpdate reads it as 17.
        int startPitch = 343;
        Vector3 angles = transform.eulerAngles;
        angles.x = startPitch;
        transform.eulerAngles = angles;
        throttle = 0;
        throttleLag = 0;
        // These match the values mustang_keys.Start gives its statics.
        gearDown = false;
        flapDown = true;
        startTime = Time.time;
        // A stored PhysicsSpeed of 80 gives normal speed and 40 half speed; a missing key gives 0,
        // which stops physics steps.
        Time.timeScale = PlayerPrefs.GetInt("PhysicsSpeed") / 80f;
        modeNumber = PlayerPrefs.GetInt("ModeNumber");
    }

    public virtual void Update()
    {
        // Time scale is reapplied every frame because pausing sets it to 0; at scale 0 Unity runs
        // no FixedUpdate, so flight physics and throttle easing stop.
        paused = ButtonPause.paused;
        if (!paused)
        {
            Time.timeScale = PlayerPrefs.GetInt("PhysicsSpeed") / 80f;
            audio1.mute = false;
            audio2.mute = false;
            audioIdle1.mute = false;
            audioIdle2.mute = false;
        }
        else
        {
            Time.timeScale = 0f;
            audio1.mute = true;
            audio2.mute = true;
            audioIdle1.mute = true;
            audioIdle2.mute = true;
        }
        if (!paused)
        {
            // Control values are refreshed only while unpaused, so on resume they start from the
            // last values read.
            if (!keyControl)
            {
                controlRightX = DragControlRight.controlRightX;
                controlRightY = DragControlRight.controlRightY;
                controlLeftX = DragControlLeft.controlLeftX;
                controlLeftY = DragControlLeft.controlLeftY;
                flapDown = FlapSwitch.flapDown;
                gearDown = GearSwitch.gearDown;
            }
            else
            {
                // Keyboard mode disables the on-screen stick textures every frame.
                leftControl.active = false;
                rightControl.active = false;
                controlRightX = mustang_keys.keyRightX;
                controlRightY = mustang_keys.keyRightY;
                controlLeftX = mustang_keys.keyLeftX;
                controlLeftY = mustang_keys.keyLeftY;
                flapDown = mustang_keys.flapDown;
                gearDown = mustang_keys.gearDown;
            }
        }
        // Escape loads the first scene in the build, whether paused or not.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
        // Deflections are written straight into quaternion components, not degrees; for a stick
        // value of 100 the right aileron gets x 0.5 and the left -0.5, so they move in opposite
        // directions.
        if (modeNumber == 1)
        {
            float aileronRX = 0.005f * controlLeftX;
            Quaternion aileronRRotationX = aileronR.transform.localRotation;
            aileronRRotationX.x = aileronRX;
            aileronR.transform.localRotation = aileronRRotationX;
            float aileronRZ = 0.0005f * controlLeftX;
            Quaternion aileronRRotationZ = aileronR.transform.localRotation;
            aileronRRotationZ.z = aileronRZ;
            aileronR.transform.localRotation = aileronRRotationZ;
            float aileronLX = 0.005f * (0f - controlLeftX);
            Quaternion aileronLRotationX = aileronL.transform.localRotation;
            aileronLRotationX.x = aileronLX;
            aileronL.transform.localRotation = aileronLRotationX;
            float aileronLZ = 0.0005f * controlLeftX;
            Quaternion aileronLRotationZ = aileronL.transform.localRotation;
            aileronLRotationZ.z = aileronLZ;
            aileronL.transform.localRotation = aileronLRotationZ;
            float elevatorX = 0.0025f * (0f - controlLeftY);
            Quaternion elevatorRotation = elevators.transform.localRotation;
            elevatorRotation.x = elevatorX;
            elevators.transform.localRotation = elevatorRotation;
            float rudderY = 0.0025f * (0f - controlRightX);
            Quaternion rudderRotation = rudder.transform.localRotation;
            rudderRotation.y = rudderY;
            rudder.transform.localRotation = rudderRotation;
        }
        // Same mapping as mode 1 with the sticks swapped: the right stick drives ailerons and
        // elevators, and left stick X drives the rudder.
        if (modeNumber == 2)
        {
            float aileronRX = 0.005f * controlRightX;
            Quaternion aileronRRotationX = aileronR.transform.localRotation;
            aileronRRotationX.x = aileronRX;
            aileronR.transform.localRotation = aileronRRotationX;
            float aileronRZ = 0.0005f * controlRightX;
            Quaternion aileronRRotationZ = aileronR.transform.localRotation;
            aileronRRotationZ.z = aileronRZ;
            aileronR.transform.localRotation = aileronRRotationZ;
            float aileronLX = 0.005f * (0f - controlRightX);
            Quaternion aileronLRotationX = aileronL.transform.localRotation;
            aileronLRotationX.x = aileronLX;
            aileronL.transform.localRotation = aileronLRotationX;
            float aileronLZ = 0.0005f * controlRightX;
            Quaternion aileronLRotationZ = aileronL.transform.localRotation;
            aileronLRotationZ.z = aileronLZ;
            aileronL.transform.localRotation = aileronLRotationZ;
            float elevatorX = 0.0025f * (0f - controlRightY);
            Quaternion elevatorRotation = elevators.transform.localRotation;
            elevatorRotation.x = elevatorX;
            elevators.transform.localRotation = elevatorRotation;
            float rudderY = 0.0025f * (0f - controlLeftX);
            Quaternion rudderRotation = rudder.transform.localRotation;
            rudderRotation.y = rudderY;
            rudder.transform.localRotation = rudderRotation;
        }
        // Flaps are set to a fixed deflection every unpaused frame rather than animated; the left
        // and right z values have opposite signs.
        if (flapDown && !paused)
        {
            float flapLX = -0.2f;
            Quaternion flapLRotationX = flapL.transform.localRotation;
            flapLRotationX.x = flapLX;
            flapL.transform.localRotation = flapLRotationX;
            float flapLZ = 0.02f;
            Quaternion flapLRotationZ = flapL.transform.localRotation;
            flapLRotationZ.z = flapLZ;
            flapL.transform.localRotation = flapLRotationZ;
            float flapRX = -0.2f;
            Quaternion flapRRotationX = flapR.transform.localRotation;
            flapRRotationX.x = flapRX;
            flapR.transform.localRotation = flapRRotationX;
            float flapRZ = -0.02f;
            Quaternion flapRRotationZ = flapR.transform.localRotation;
            flapRRotationZ.z = flapRZ;
            flapR.transform.localRotation = flapRRotationZ;
        }
        if (!flapDown && !paused)
        {
            int flapLX = 0;
            Quaternion flapLRotationX = flapL.transform.localRotation;
            flapLRotationX.x = flapLX;
            flapL.transform.localRotation = flapLRotationX;
            int flapLZ = 0;
            Quaternion flapLRotationZ = flapL.transform.localRotation;
            flapLRotationZ.z = flapLZ;
            flapL.transform.localRotation = flapLRotationZ;
            int flapRX = 0;
            Quaternion flapRRotationX = flapR.transform.localRotation;
            flapRRotationX.x = flapRX;
            flapR.transform.localRotation = flapRRotationX;
            int flapRZ = 0;
            Quaternion flapRRotationZ = flapR.transform.localRotation;
            flapRRotationZ.z = flapRZ;
            flapR.transform.localRotation = flapRRotationZ;
        }
        // Gear moves in fixed steps per frame, and the tail group's x angle alone decides when all
        // three groups and wheel colliders stop; from 0 to 0.7 takes about 70 frames whatever the
        // frame rate.
        if (gearDown && !paused)
        {
            if (!(tailwheelGroup.transform.localRotation.x >= 0.7f))
            {
                float tailwheelGroupX = tailwheelGroup.transform.localRotation.x + 0.01f;
                Quaternion tailwheelGroupRotation = tailwheelGroup.transform.localRotation;
                tailwheelGroupRotation.x = tailwheelGroupX;
                tailwheelGroup.transform.localRotation = tailwheelGroupRotation;
                float leftwheelGroupZ = leftwheelGroup.transform.localRotation.z + 0.01f;
                Quaternion leftwheelGroupRotation = leftwheelGroup.transform.localRotation;
                leftwheelGroupRotation.z = leftwheelGroupZ;
                leftwheelGroup.transform.localRotation = leftwheelGroupRotation;
                float rightwheelGroupZ = rightwheelGroup.transform.localRotation.z - 0.01f;
                Quaternion rightwheelGroupRotation = rightwheelGroup.transform.localRotation;
                rightwheelGroupRotation.z = rightwheelGroupZ;
                rightwheelGroup.transform.localRotation = rightwheelGroupRotation;
                tailwheel.transform.Translate(Vector3.up * 0.01f);
                leftwheel.transform.Translate(Vector3.up * 0.015f);
                rightwheel.transform.Translate(Vector3.up * 0.015f);
            }
            // The left door's z alone stops all three doors; at 0.0033 per frame, opening from 0
            // to -0.55 takes about 167 frames.
            if (!(leftwheelDoor.transform.localRotation.z <= -0.55f))
            {
                tailwheelDoor.transform.Translate(Vector3.up * 0.003f);
                float leftwheelDoorZ = leftwheelDoor.transform.localRotation.z - 0.0033f;
                Quaternion leftwheelDoorRotation = leftwheelDoor.transform.localRotation;
                leftwheelDoorRotation.z = leftwheelDoorZ;
                leftwheelDoor.transform.localRotation = leftwheelDoorRotation;
                float rightwheelDoorZ = rightwheelDoor.transform.localRotation.z + 0.0033f;
                Quaternion rightwheelDoorRotation = rightwheelDoor.transform.localRotation;
                rightwheelDoorRotation.z = rightwheelDoorZ;
                rightwheelDoor.transform.localRotation = rightwheelDoorRotation;
            }
        }
        // Retracting reverses the same steps, with the stop at a tail group angle of 0.
        if (!gearDown && !paused)
        {
            if (!(tailwheelGroup.transform.localRotation.x <= 0f))
            {
                float tailwheelGroupX = tailwheelGroup.transform.localRotation.x - 0.01f;
                Quaternion tailwheelGroupRotation = tailwheelGroup.transform.localRotation;
                tailwheelGroupRotation.x = tailwheelGroupX;
                tailwheelGroup.transform.localRotation = tailwheelGroupRotation;
                float leftwheelGroupZ = leftwheelGroup.transform.localRotation.z - 0.01f;
                Quaternion leftwheelGroupRotation = leftwheelGroup.transform.localRotation;
                leftwheelGroupRotation.z = leftwheelGroupZ;
                leftwheelGroup.transform.localRotation = leftwheelGroupRotation;
                float rightwheelGroupZ = rightwheelGroup.transform.localRotation.z + 0.01f;
                Quaternion rightwheelGroupRotation = rightwheelGroup.transform.localRotation;
                rightwheelGroupRotation.z = rightwheelGroupZ;
                rightwheelGroup.transform.localRotation = rightwheelGroupRotation;
                tailwheel.transform.Translate(Vector3.up * -0.01f);
                leftwheel.transform.Translate(Vector3.up * -0.015f);
                rightwheel.transform.Translate(Vector3.up * -0.015f);
            }
            // Doors close at 0.066 and 0.06 per frame, twenty times their opening steps, so from
            // -0.55 they shut in about 9 frames.
            if (!(leftwheelDoor.transform.localRotation.z >= 0f))
            {
                tailwheelDoor.transform.Translate(Vector3.up * -0.06f);
                float leftwheelDoorZ = leftwheelDoor.transform.localRotation.z + 0.066f;
                Quaternion leftwheelDoorRotation = leftwheelDoor.transform.localRotation;
                leftwheelDoorRotation.z = leftwheelDoorZ;
                leftwheelDoor.transform.localRotation = leftwheelDoorRotation;
                float rightwheelDoorZ = rightwheelDoor.transform.localRotation.z - 0.066f;
                Quaternion rightwheelDoorRotation = rightwheelDoor.transform.localRotation;
                rightwheelDoorRotation.z = rightwheelDoorZ;
                rightwheelDoor.transform.localRotation = rightwheelDoorRotation;
            }
        }
    }

    public virtual void FixedUpdate()
    {
        // Runs once per physics step and stops entirely while time scale is 0; it reads the
        // control values Update last stored.
        velAir = rigidbody.velocity.magnitude;
        pitch = transform.eulerAngles.x;
        // Maps euler x to a signed pitch: values above 180 become 360 minus the value, and the
        // rest are negated, so 343 becomes 17 and 10 becomes -10.
        if (!(pitch <= 180f))
        {
            pitch = 360f - pitch;
        }
        else
        {
            pitch = 0f - pitch;
        }
        if (modeNumber == 1)
        {
            // Each torque grows with speed and sensitivity; the pitch stick also adds a direct up
            // force of the same size as its torque.
            rigidbody.AddRelativeTorque(Vector3.forward * velAir * 2.2f * rollSens * (0f - controlLeftX));
            rigidbody.AddRelativeTorque(Vector3.left * velAir * 1f * pitchSens * (0f - controlLeftY));
            rigidbody.AddRelativeForce(Vector3.up * velAir * 1f * pitchSens * (0f - controlLeftY));
            rigidbody.AddRelativeTorque(Vector3.up * velAir * 2f * yawSens * controlRightX);
            // Tailwheel steering falls off as 1/speed; under a speed of 1 it stays at its value
            // for 1, so a plane at rest gets no infinity or NaN.
            tailwheel.steerAngle = 1.5f / Mathf.Max(velAir, 1f) * (0f - controlRightX);
            throttleLag = 100f + controlRightY;
        }
        if (modeNumber == 2)
        {
            rigidbody.AddRelativeTorque(Vector3.forward * velAir * 2.2f * rollSens * (0f - controlRightX));
            rigidbody.AddRelativeTorque(Vector3.left * velAir * 1f * pitchSens * (0f - controlRightY));
            rigidbody.AddRelativeForce(Vector3.up * velAir * 1f * pitchSens * (0f - controlRightY));
            rigidbody.AddRelativeTorque(Vector3.up * velAir * 2f * yawSens * controlLeftX);
            tailwheel.steerAngle = 1.5f / Mathf.Max(velAir, 1f) * (0f - controlLeftX);
            throttleLag = 100f + controlLeftY;
        }
        // Moves throttle 1/80 of the gap per step: from 0 toward 200 the first step adds 2.5, and
        // half the gap is closed after about 55 steps.
        throttleDiff = throttleLag - throttle;
        throttle += throttleDiff / 80f;
        power = throttle * 0.22f;
        // Tyres spin by velAir degrees per physics step, and only while grounded.
        if (!flying)
        {
            righttyre.transform.Rotate(velAir, 0f, 0f);
            lefttyre.transform.Rotate(velAir, 0f, 0f);
        }
        // The propeller turns 40 degrees per step plus 3333 per unit of throttle, which is 666640
        // degrees at throttle 200.
        float propAngle = prop.transform.localEulerAngles.z - (40f + throttle * 3333f);
        Vector3 propAngles = prop.transform.localEulerAngles;
        propAngles.z = propAngle;
        prop.transform.localEulerAngles = propAngles;
        // The solid prop is reset to black each step, and its alpha falls as throttle rises: 4 at
        // throttle 0, reaching the 0.035 floor near 39.65; blur alpha rises as throttle/170 up to
        // a 0.35 cap reached at 59.5.
        prop.renderer.material.color = new Color(0f, 0f, 0f, (40f - throttle) * 0.1f);
        float blurAlpha = throttle / 170f;
        Color blurColor = propblur.renderer.material.color;
        blurColor.a = blurAlpha;
        propblur.renderer.material.color = blurColor;
        if (!(propblur.renderer.material.color.a <= 0.35f))
        {
            float maxBlurAlpha = 0.35f;
            Color clampedBlurColor = propblur.renderer.material.color;
            clampedBlurColor.a = maxBlurAlpha;
            propblur.renderer.material.color = clampedBlurColor;
        }
        if (!(prop.renderer.material.color.a >= 0.035f))
        {
            float minPropAlpha = 0.035f;
            Color propColor = prop.renderer.material.color;
            propColor.a = minPropAlpha;
            prop.renderer.material.color = propColor;
        }
        // Inside FixedUpdate, deltaTime is the physics step, so audioTime counts scaled game time.
        audioTime += Time.deltaTime;
        if (!(audioTime < 2.5f))
        {
            // Every 2.5 seconds the loops restart; if the first source is still playing, the
            // second one starts, so the two overlap instead of cutting off.
            if (audio1.isPlaying)
            {
                audio2.Play();
            }
            else
            {
                audio1.Play();
            }
            if (audioIdle1.isPlaying)
            {
                audioIdle2.Play();
            }
            else
            {
                audioIdle1.Play();
            }
            audioTime = 0f;
        }
        // Sound follows the target throttleLag, not the eased throttle, so it reacts at once; at 0
        // the engine pitch is 0.6 and its volume 0.1, and idle volume reaches 0 at 96.
        audio1.pitch = 0.6f + throttleLag / 120f;
        audio1.volume = 0.1f + throttleLag / 200f;
        audioIdle1.pitch = 1f + throttleLag / 80f;
        audioIdle1.volume = 0.8f - throttleLag / 120f;
        // The second sources copy the first ones, so overlapping restarts sound alike.
        audio2.pitch = audio1.pitch;
        audio2.volume = audio1.volume;
        audioIdle2.pitch = audioIdle1.pitch;
        audioIdle2.volume = audioIdle1.volume;
        // A roll z between 90 and 270, exclusive, counts as upside down; for example, z 180.
        if (!(transform.eulerAngles.z <= 90f))
        {
            if (!(transform.eulerAngles.z >= 270f))
            {
                rightsideUp = false;
            }
            else
            {
                rightsideUp = true;
            }
        }
        else
        {
            rightsideUp = true;
        }
        // When falling faster than 40 with throttle under 10 and euler x between 160 and 380,
        // exclusive, a 30000 torque about local x is added, its sign flipped when upside down.
        if (!(rigidbody.velocity.y >= -40f) && !(throttle >= 10f) && !(Mathf.Abs(transform.eulerAngles.x - 270f) >= 110f))
        {
            if (rightsideUp)
            {
                rigidbody.AddRelativeTorque(new Vector3(30000f, 0f, 0f));
            }
            else
            {
                rigidbody.AddRelativeTorque(new Vector3(-30000f, 0f, 0f));
            }
        }
        // On a grounded run above speed 20 and throttle 50, holding the pitch stick below -1
        // raises the tailwheel 0.02 per step up to -0.05; otherwise, while it is above -1, it
        // moves by (y - 1.5) times 0.005, which is -0.0075 at y 0.
        if (!flying && !(velAir <= 20f) && !(throttle <= 50f))
        {
            if ((modeNumber == 2 && controlRightY < -1f) || (modeNumber == 1 && !(controlLeftY >= -1f)))
            {
                if (!(tailwheel.transform.localPosition.y >= -0.05f))
                {
                    float tailwheelY = tailwheel.transform.localPosition.y + 0.02f;
                    Vector3 tailwheelPosition = tailwheel.transform.localPosition;
                    tailwheelPosition.y = tailwheelY;
                    tailwheel.transform.localPosition = tailwheelPosition;
                }
            }
            else if (!(tailwheel.transform.localPosition.y <= -1f))
            {
                float tailwheelY = tailwheel.transform.localPosition.y + (tailwheel.transform.localPosition.y - 1.5f) * 0.005f;
                Vector3 tailwheelPosition = tailwheel.transform.localPosition;
                tailwheelPosition.y = tailwheelY;
                tailwheel.transform.localPosition = tailwheelPosition;
            }
        }
        else if (!(tailwheel.transform.localPosition.y >= -0.3f))
        {
            // In every other case the tailwheel climbs 0.01 per step toward -0.3; from -1 that
            // takes 70 steps.
            float tailwheelY = tailwheel.transform.localPosition.y + 0.01f;
            Vector3 tailwheelPosition = tailwheel.transform.localPosition;
            tailwheelPosition.y = tailwheelY;
            tailwheel.transform.localPosition = tailwheelPosition;
        }
        // Flaps add 210 lift per unit of speed on top of the constant 200 per unit applied below.
        if (flapDown)
        {
            rigidbody.AddRelativeForce(new Vector3(0f, velAir * 210f, 0f));
        }
        // Unpowered glide: each step adds half of -pitch and subtracts 10, so glideforce only
        // builds when pitch is below -20; at pitch -30 it grows 5 per step.
        if (!(throttle >= 10f) && flying)
        {
            glideforce += (0f - pitch) * 0.5f;
            glideforce += -10f;
            if (!(glideforce >= 0f))
            {
                glideforce = 0f;
            }
            rigidbody.AddRelativeForce(Vector3.forward * Mathf.Abs(rigidbody.velocity.magnitude) * glideforce);
        }
        // Drag grows with speed: 0.01 at rest and 1.41 at speed 100.
        rigidbody.drag = 0.01f + velAir * 0.014f;
        // This downward force is in world space and applied every step regardless of attitude,
        // while the lift next to it is in local space.
        rigidbody.AddForce(Vector3.down * 200000f);
        rigidbody.AddRelativeForce(new Vector3(0f, velAir * 200f, 0f));
        // No thrust for the first 2 seconds after Start, or while throttle is 2 or less.
        if (!(Time.time - startTime <= 2f) && !(throttle <= 2f))
        {
            rigidbody.AddRelativeForce(Vector3.forward * power * 20000f);
        }
    }

    /// <summary>
    /// Enter and Stay both clear flying; Exit sets it when one contact ends, and any remaining
    /// contact's Stay clears it again.
    /// </summary>
    public virtual void OnCollisionEnter()
    {
        flying = false;
    }

    public virtual void OnCollisionStay()
    {
        flying = false;
    }

    public virtual void OnCollisionExit()
    {
        flying = true;
    }

    public virtual void Main()
    {
    }
}
