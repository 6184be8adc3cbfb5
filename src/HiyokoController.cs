/*
 * Drives one chick body in the play field. Start sets the Rigidbody mass from sizeType, starts a
 * watcher that ends the trail once vertical motion settles, and starts at most one behaviour
 * coroutine chosen by motionType. The first collision plays a landing sound. The behaviour
 * coroutines move or spin the body, blend clips on secondAnime, spawn effects from Resources, or
 * ask the scene's GameController to create chicks. Bunshin, ReturnTanuki and Magic act only while
 * IsOneAction is true, and Bunshin clears it before splitting.
 */
using UnityEngine;
using System.Collections;

public class HiyokoController : MonoBehaviour
{
    /// <summary>
    /// Passed to GameController.CreateChick by Bunshin, and used by Magic as an index into
    /// ExternalData.unlockChickLevelList, where a level of 999 spares the chick from being
    /// replaced.
    /// </summary>
    public int				id;
	public int				actionType;
	public int				point;
	public int				rareRate;
    public int              sizeType;
    /// <summary>
    /// Chooses which behaviour coroutine Start launches. 0 and any value outside 0 to 13 launch
    /// none.
    /// </summary>
    public int              motionType;

	//--------------------------
	private bool			isfall;
	public AudioClip		seLanding;
    private bool            isBom;
    private Rigidbody       myRigid;
    private bool            isOneAction;
    /// <summary>
    /// Filled by a lookup by name only inside Bunshin and Magic, so other coroutines must not use
    /// it.
    /// </summary>
    private GameController  gameController;
    /// <summary>
    /// Must hold the clips that Flying, Sword, Looping and Magic name, since each plays or blends
    /// them by string.
    /// </summary>
    public Animation        secondAnime;

    //----------------------------------------
    // 繧ｺ : 豎守畑
    //----------------------------------------
    // 蜈ｨ雖螽我ｸｭ縺翫ｂ縺｡繧・汞闡悶↑縺ゅｊ
    public bool IsOneAction
    {
        // Defaults to false. Fake sets it on the chick it spawns, right after Instantiate and
        // before that chick's Start, so the new chick's behaviour coroutine sees true.
        get;
        set;
    }

    //----------------------------------------
    // 繝｡繧ｽ繝・ラ
    //----------------------------------------
    // 蛻晄悄蛹匁凾縺ｮ蜃ｦ逅・
	void Start()
	{
		// Cleared so that only the first collision after Start plays the landing sound.
		isfall = false;
        myRigid = gameObject.GetComponent<Rigidbody>();

        // Size 2 gets mass 15, size 3 gets 300, and every other size gets 10.
        switch(sizeType)
        {
            case 2:
                myRigid.mass = 15.0f;
                break;
            case 3:
                myRigid.mass = 300.0f;
                break;
            default:
                myRigid.mass = 10.0f;
                break;
        }

        // Runs for every chick whatever its motionType. myRigid is assigned just above, and the
        // watcher reads it on each check.
        StartCoroutine("DeleteTrailRenderer");

        // Coroutines are started by name, so each string must match its method name exactly.
        switch (motionType)
        {
            case 0:
                break;
            case 1:
                StartCoroutine("Jumping");
                break;
            case 2:
                StartCoroutine("Jet");
                break;
            case 3:
                StartCoroutine("Bom");
                break;
            case 4:
                StartCoroutine("Gravity");
                break;
            case 5:
                StartCoroutine("Bunshin");
                break;
            case 6:
                StartCoroutine("Dash");
                break;
            case 7:
                StartCoroutine("Ufo");
                break;
            case 8:
                StartCoroutine("Fake");
                break;
            case 9:
                StartCoroutine("ReturnTanuki");
                break;
            case 10:
                StartCoroutine("Magic");
                break;
            case 11:
                StartCoroutine("Sword");
                break;
            case 12:
                StartCoroutine("Looping");
                break;
            case 13:
                StartCoroutine("Flying");
                break;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Later collisions do nothing, because isfall stays true for the life of the object.
        if (!isfall)
        {
            if (sizeType == 2)
            {
                // The camera shake for size-2 chicks is skipped when no object named "Main Camera"
                // exists.
                GameObject cameraObj = GameObject.Find("Main Camera");
                if (cameraObj != null)
                {
                    cameraObj.GetComponent<Animation>().Play("CameraVibration");
                }
            }
            // The volume is scaled by the global setting, e.g. SeVolume 0.5 gives 0.4 × 0.5 = 0.2.
            GetComponent<AudioSource>().PlayOneShot(seLanding, 0.4f * BaseSetting.SeVolume);
            isfall = true;
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 蜷御ｸ繧ｭ繝｣繝ｩ縺ｨ蜷梧凾縺ｫ逕溘∪繧後◆譎・究・√・2蛟悟屓閨ｷ縺・複髮懊吶・#繝｡繧ｽ繝・ラ謚懷・
    //----------------------------------------
    IEnumerator Bunshin()
    {
        if (IsOneAction)
        {
            // Cleared before the wait, so a second start of this coroutine on the same object
            // finds false and only yields.
            IsOneAction = false;
            gameController = GameObject.Find("GameController").GetComponent<GameController>();
            yield return new WaitForSeconds(Random.Range(5f, 10f));
            // Two copies with the same id appear 1.6 units to each side: Vector3.left × 1.6 is
            // (-1.6, 0, 0), so the first copy lands at x − 1.6 and the second at x + 1.6.
            gameController.CreateChick(this.id, gameObject.transform.position + Vector3.left * 1.6f, false);
            gameController.CreateChick(this.id, gameObject.transform.position - Vector3.left * 1.6f, false);
        }
        yield return 0;
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 荳譎ら噪縺ｫ荳頑・譛牙床謗ｧ蛹門ｪ
    //----------------------------------------
    IEnumerator Flying()
    {
        // Repeats forever. After a 5 to 10 second wait, it floats the body upward at 1 unit per
        // second for 4 seconds with gravity off, with a Tornado effect attached one unit below. It
        // then restores gravity and removes the effect.
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5f, 10f));
            myRigid.useGravity = false;
            myRigid.velocity = new Vector3(0, 1, 0);
            GameObject exObj = (GameObject)Instantiate(Resources.Load("Tornado"));
            exObj.transform.parent = this.gameObject.transform;
            exObj.transform.localPosition = Vector3.down;
            secondAnime.Play("DragonFly");
            yield return new WaitForSeconds(4f);
            myRigid.useGravity = true;
            secondAnime.Stop();
            Destroy(exObj);
        }
    }


    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 荳諤晄ｻ・ｩ崎建
    //----------------------------------------
    IEnumerator Gravity()
    {
        while (true)
        {
            // Same float cycle as Flying, but with no effect or animation.
            yield return new WaitForSeconds(Random.Range(5f, 10f));
            myRigid.useGravity = false;
            myRigid.velocity = new Vector3(0, 1, 0);
            yield return new WaitForSeconds(4f);
            myRigid.useGravity = true;
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 荳玖ｷｳ縺ｭ
    //----------------------------------------
    IEnumerator Jumping()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(3f, 6f));
            // Every 3 to 6 seconds it sets the velocity to an upward 7, with a random sideways x
            // between -0.5 and 0.5 and a fixed z of -0.5.
            myRigid.velocity = new Vector3(Random.Range(-0.5f, 0.5f), 7, -0.5f);
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 繧ｸ繧ｧ繝・ヨ
    //----------------------------------------
    IEnumerator Jet()
    {
        // Does nothing if no object named "HiroTargetPoint" exists when the coroutine starts.
        GameObject target = GameObject.Find("HiroTargetPoint");
        if (target != null)
        {
            yield return new WaitForSeconds(Random.Range(5f, 10f));
            myRigid.velocity = new Vector3(0, 11, 0);
            // Removing the constraints lets the body rotate freely, which the LookAt calls below
            // need.
            myRigid.constraints = RigidbodyConstraints.None;
            yield return new WaitForSeconds(1f);
            float dis = Vector3.Distance(target.transform.position, this.transform.position);
            Vector3 relativePos = this.transform.position - target.transform.position;
            // Turns the body so its forward axis points along the line from the target to the
            // chick.
            this.transform.LookAt(this.transform.position + relativePos);
            float damping = 3.0f;
            float rotationDamping = 10f;
            // Each frame it closes deltaTime × 3 of the remaining gap. At 60 fps that is 5%, so a
            // still target 10 units away falls inside 1 unit after about 45 frames, since 0.95^45
            // ≈ 0.1.
            while (dis > 1)
            {
                Vector3 wantedPosition = target.transform.TransformPoint(0, 0, 0);
                this.transform.position = Vector3.Lerp(this.transform.position, target.transform.position, Time.deltaTime * damping);
                relativePos = this.transform.position - target.transform.position;
                this.transform.LookAt(this.transform.position + relativePos);
                dis = Vector3.Distance(target.transform.position, this.transform.position);
                yield return 0;
            }
        }
        yield return 0;
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 繝繝・す繝･
    //----------------------------------------
    IEnumerator Dash()
    {
        while(true)
        {
            // Moves the transform toward −z at 1 unit per second, every frame, without going
            // through the Rigidbody.
            transform.position -= Vector3.forward * Time.deltaTime;
            yield return 0;
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 譖ｴ譁ｰ涓ｭ
    //----------------------------------------
    IEnumerator Bom()
    {
        // Needs a SphereCollider. It runs once and keeps the original radius so it can restore it.
        SphereCollider spCollier = gameObject.GetComponent<SphereCollider>();
        float rBom = spCollier.radius;
        float tBom = 2.0f;
        yield return new WaitForSeconds(Random.Range(7f, 10f));
        // For half a second the collider radius becomes 2, an Explosion effect sits 2 units back
        // at local z −2, and the body gets a slight upward velocity.
        spCollier.radius = tBom;
        GameObject exObj = (GameObject)Instantiate(Resources.Load("Explosion"));
        exObj.transform.parent = this.gameObject.transform;
        exObj.transform.localPosition = new Vector3(0, 0, -2);
        exObj.transform.localRotation = Quaternion.identity;
        myRigid.velocity = new Vector3(0, 0.2f, 0);
        yield return new WaitForSeconds(0.5f);
        spCollier.radius = rBom;
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 譖ｴ譁ｰ荳ｭ
    //----------------------------------------
    IEnumerator DeleteTrailRenderer()
    {
        bool isStop = false;
        while (!isStop)
        {
            yield return new WaitForSeconds(0.1f);
            // Both bounds must hold at one 0.1-second sample: vertical speed between −0.1 and 0.1.
            if (myRigid.velocity.y >= -0.1f)
            {
                if (myRigid.velocity.y <= 0.1f)
                {
                    // Needs a TrailRenderer on this object. It plays "updown" on the first
                    // Animation found on this object or its children, then ends the loop.
                    gameObject.GetComponent<TrailRenderer>().enabled = false;
                    gameObject.GetComponentInChildren<Animation>().Play("updown");
                    isStop = true;
                }
            }
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 豌幢ｼｵ
    //----------------------------------------
    IEnumerator Ufo()
    {
        while (true)
        {
            // Spins around y at 70 degrees per second, so a full turn takes about 360 / 70 ≈ 5.1
            // seconds.
            gameObject.transform.localEulerAngles += new Vector3(0f, 70f * Time.deltaTime, 0f);
            yield return 0;
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 豌幢ｼｶ
    //----------------------------------------
    IEnumerator Fake()
    {
        // After 20 to 35 seconds, a smoke effect appears 2 units toward −z. 0.7 seconds later,
        // this chick is replaced by the chick whose prefab path is in the chick data.
        yield return new WaitForSeconds(Random.Range(20f, 35f));
        GameObject smokeObj = (GameObject)Instantiate(Resources.Load("smokeEffect"), gameObject.transform.position - new Vector3(0, 0, 2), Quaternion.identity);
        yield return new WaitForSeconds(0.7f);
        GameObject obj = (GameObject)Instantiate(Resources.Load(ExternalData.chickData.sheets[0].list[52].path), gameObject.transform.position, gameObject.transform.rotation);
        //setting
        obj.GetComponent<HiyokoController>().IsOneAction = true;

        // Destroy takes effect at the end of the frame, so the smoke's delayed 1-second destroy
        // below is still scheduled.
        Destroy(this.gameObject);
        Destroy(smokeObj, 1f);
        yield return 0;
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 豌幢ｼｷ
    //----------------------------------------
    IEnumerator Sword()
    {
        // With attack on layer 1 above idle on layer 0, each Blend of attack overrides idle while
        // it plays. This happens every 7 to 15 seconds.
        secondAnime["attack"].layer = 1;
        secondAnime["idle"].layer = 0;
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(7f, 15f));
            secondAnime.Blend("attack");
            yield return 0;
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 豌幢ｼｸ
    //----------------------------------------
    IEnumerator Looping()
    {
        // Runs once, 3 to 6 seconds after Start.
        yield return new WaitForSeconds(Random.Range(3f, 6f));
        secondAnime.Blend("looping");
        yield return 0;
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 豌幢ｼｰ
    //----------------------------------------
    IEnumerator ReturnTanuki()
    {
        if (IsOneAction)
        {
            // Launches the body up at 7 and turns it one full flip around x.
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 7, 0);
            for (float i = 0; i < 360; )
            {
                i += 250 * Time.deltaTime;
                // At 250 degrees per second the flip takes about 360 / 250 ≈ 1.44 seconds. The
                // clamp makes the last frame land exactly on 360, which also ends the loop.
                i = Mathf.Clamp(i, 0, 360);
                gameObject.transform.localRotation = Quaternion.Euler(new Vector3(i, 0, 0));
                yield return 0;
            }
        }
    }

    //----------------------------------------
    // 蛻・尠逕滓・繝｢繝ｼ繧ｷ繝ｧ繝ｳ
    // 豌幢ｼｱ
    //----------------------------------------
    IEnumerator Magic()
    {
        if (IsOneAction)
        {
            gameController = GameObject.Find("GameController").GetComponent<GameController>();
            secondAnime["magic"].layer = 1;
            // Stops the first Animation found on this object or its children, such as "updown"
            // started by DeleteTrailRenderer, so the magic clip can show.
            gameObject.GetComponentInChildren<Animation>().Stop();
            yield return new WaitForSeconds(Random.Range(5f, 10f));
            secondAnime.Blend("magic");
            myRigid.velocity = new Vector3(0, 7, 0);
            GameObject magicObj = (GameObject)Instantiate(Resources.Load("MagicEffects"));
            magicObj.transform.parent = gameObject.transform;
            magicObj.transform.localPosition = new Vector3(0, 2.5f, 0);
            magicObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 16));
            Destroy(magicObj, 5);
            // The list of tagged chicks is taken before the 2-second wait. Objects destroyed
            // during the wait fail the null check below.
            GameObject[] objs = GameObject.FindGameObjectsWithTag("Hiyoko");
            // One roll decides for the whole cast. Results 0 to 94, 95 in 100, pick from
            // BaseSetting.DropHoyokoList; results 95 to 99 pick from
            // ExternalData.summonMagicChickList. The same index is used for every chick replaced.
            int randNo = Random.Range(0, 100);
            int selectDropHiyoko;
            if (randNo < 95)
            {
                selectDropHiyoko = Random.Range(0, BaseSetting.DropHoyokoList.Count);
            }
            else
            {
                selectDropHiyoko = Random.Range(0, ExternalData.summonMagicChickList.Count);
            }
            yield return new WaitForSeconds(2f);
            foreach (GameObject obj in objs)
            {
                if (obj != null)
                {
                    if (ExternalData.unlockChickLevelList[obj.GetComponent<HiyokoController>().id] != 999)
                    {
                        float dis = Vector3.Distance(gameObject.transform.localPosition, obj.transform.localPosition);
                        // A distance of exactly 0 skips the caster itself. Any other chick closer
                        // than 3.3 units is replaced by the chosen chick, launched upward at 4.
                        if (dis != 0)
                        {
                            if (dis < 3.3f)
                            {
                                GameObject insObj;
                                if (randNo < 95)
                                {
                                    insObj = gameController.CreateChick(BaseSetting.DropHoyokoList[selectDropHiyoko], obj.transform.localPosition, true);
                                }
                                else
                                {
                                    insObj = gameController.CreateChick(ExternalData.summonMagicChickList[selectDropHiyoko], obj.transform.localPosition, true);
                                }
                                insObj.GetComponent<Rigidbody>().velocity = new Vector3(0, 4, 0);
                                Destroy(obj);
                            }
                        }
                    }
                }
                // Yields once per listed object, so the replacements spread over as many frames as
                // there are tagged chicks.
                yield return 0;
            }
        }
        yield return 0;
    }
}
