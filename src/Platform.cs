/*
 * Builds a platform from a PlatformPlacer. SetUp stretches the deck and cross bars to the placer's
 * x scale, lays out a row of bars across that width, copies the placer's local pose, and shows or
 * hides each leg group according to the placer's flags. Each SetUp multiplies the current leg x
 * positions, so CleanUp must restore them before the platform is set up again.
 */
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour {

    public GameObject[] crossBars;
    public List<GameObject> bars;
    public GameObject deck;

    public GameObject[] leftLegs;
    public GameObject[] rightLegs;
    public GameObject[] centreLegs;

    /// <summary>
    /// Local x of each left or right leg, indexed like leftLegs and rightLegs, recorded once by
    /// SetUp and written back by CleanUp.
    /// </summary>
    float[] leftLegStart;
    float[] rightLegStart;

    public Collider surfaceCollider;

    // Use this for initialization
    public void SetUp(PlatformPlacer placer)
    {
        // set the scale of the platform to meet the placers transform
        transform.localScale = new Vector3(1, 1, placer.transform.localScale.z);
        // The root keeps x and y scale at 1 while z follows the placer, so width is applied per
        // child below and the legs and bars keep their own size.
        surfaceCollider.material = placer.physicMaterial;

        // Filled only on the first SetUp, while the legs are still at their unscaled positions;
        // later calls keep these values.
        if (leftLegStart == null)
        {
            leftLegStart = new float[leftLegs.Length];
            for(int x = 0; x < leftLegs.Length; x++)
            {
                leftLegStart[x] = leftLegs[x].transform.localPosition.x;
            }
        }

        if (rightLegStart == null)
        {
            rightLegStart = new float[rightLegs.Length];
            for(int x = 0; x < rightLegs.Length; x++)
            {
                rightLegStart[x] = rightLegs[x].transform.localPosition.x;
            }
        }

        deck.transform.localScale = new Vector3(placer.transform.localScale.x, deck.transform.localScale.y, deck.transform.localScale.z);

        foreach(GameObject bar in crossBars)
        {
            bar.transform.localScale = new Vector3(placer.transform.localScale.x, bar.transform.localScale.y, bar.transform.localScale.z);
        }

        SetUpBars(placer);

        transform.localPosition = placer.transform.localPosition;
        transform.localRotation = placer.transform.localRotation;

        // Legs are moved outward by the placer's x scale instead of being scaled. Example: a leg
        // at local x 0.5 with placer x scale 4 ends at x 2.
        for(int i = 0; i < leftLegs.Length; i++)
        {
            if (placer.hasLeftLegs==false)
            {
                leftLegs[i].SetActive(false);
                continue;
            }

            leftLegs[i].SetActive(true);
            leftLegs[i].transform.localPosition = new Vector3(placer.transform.localScale.x * leftLegs[i].transform.localPosition.x, leftLegs[i].transform.localPosition.y, leftLegs[i].transform.localPosition.z);
            // Sets the world rotation, so the leg lines up with the world axes whatever the
            // placer's rotation.
            leftLegs[i].transform.rotation = Quaternion.Euler(0,0,0);
        }

        for (int i = 0; i < centreLegs.Length; i++)
        {
            if (placer.hasCentreLegs == false)
            {
                centreLegs[i].SetActive(false);
                continue;
            }

            centreLegs[i].SetActive(true);
            centreLegs[i].transform.rotation = Quaternion.Euler(0,0,0);
        }
        
        for (int i = 0; i < rightLegs.Length; i++)
        {
            if (placer.hasRightLegs == false)
            {
                rightLegs[i].SetActive(false);
                continue;
            }

            rightLegs[i].SetActive(true);
            rightLegs[i].transform.localPosition = new Vector3(placer.transform.localScale.x * rightLegs[i].transform.localPosition.x, rightLegs[i].transform.localPosition.y, rightLegs[i].transform.localPosition.z);
            rightLegs[i].transform.rotation = Quaternion.Euler(0,0,0);
        }


    }

    /// <summary>
    /// Lays out bars across the placer width w, its x scale. All bars are hidden first, and bars[0]
    /// sits half a unit in from the left edge. When w is above 2, bars[1] sits half a unit in from
    /// the right edge and increments - 1 bars are spaced evenly between them. These reuse list
    /// entries from index 2 on and clone bars[0] once the list runs out, so the list only grows.
    /// Needs one bar, and two when w is above 2.
    /// </summary>
    void SetUpBars(PlatformPlacer placer)
    {
        foreach(GameObject bar in bars)
        {
            bar.SetActive(false);
        }
       
        bars[0].SetActive(true);
        bars[0].transform.localScale = new Vector3(1, bars[0].transform.localScale.y, bars[0].transform.localScale.z);
        bars[0].transform.localPosition = new Vector3(-(placer.transform.localScale.x / 2f) + 0.5f, bars[0].transform.localPosition.y, bars[0].transform.localPosition.z);

        if (placer.transform.localScale.x > 2)
        {
            bars[1].SetActive(true);
            bars[1].transform.localPosition = new Vector3(placer.transform.localScale.x / 2f - 0.5f, bars[0].transform.localPosition.y, bars[0].transform.localPosition.z);


            float barLength = bars[1].transform.localPosition.x - bars[0].transform.localPosition.x;


            // Example: w = 6 gives barLength 5, increments (int)(5 / 1.15) = 4 and increment 1.25,
            // so three bars go 1.25, 2.5 and 3.75 from bars[0]. Below a barLength of 1.15,
            // increments is 0 and the loop does not run.
            int increments = (int)(barLength / 1.15f);
            float increment = barLength / increments;

            for(int i = 0; i < increments -1; i++)
            {
                GameObject newBar;

                if (bars.Count > i + 2)
                {
                    newBar = bars[i+2];
                    newBar.SetActive(true);
                }
                else
                {
                    newBar = Instantiate(bars[0]);
                    bars.Add(newBar);
                }

                newBar.transform.parent = bars[0].transform.parent;
                newBar.transform.localScale = new Vector3(1,bars[0].transform.localScale.y, bars[0].transform.localScale.z);
                newBar.transform.localRotation = bars[0].transform.localRotation;
                // Each bar starts on bars[0] and then moves along its own x axis, which is the
                // same as bars[0]'s because the local rotation was copied.
                newBar.transform.position = bars[0].transform.position;

                newBar.transform.Translate((i+1) * increment, 0, 0);

            }


        }
        else
        {
            // When w is 2 or less, one bar is stretched across the full width and centred.
            bars[0].transform.localScale = new Vector3(placer.transform.localScale.x, bars[0].transform.localScale.y, bars[0].transform.localScale.z);
            bars[0].transform.localPosition = new Vector3(0, bars[0].transform.localPosition.y, bars[0].transform.localPosition.z);
        }
    }

    /// <summary>
    /// Writes back the leg x positions recorded by the first SetUp, so the next SetUp scales from
    /// the original layout. With legs present, SetUp must have run first, since the arrays it fills
    /// are null until then.
    /// </summary>
    public void CleanUp()
    {
        for (int i = 0; i < leftLegs.Length; i++)
        {
            leftLegs[i].transform.localPosition = new Vector3(leftLegStart[i], leftLegs[i].transform.localPosition.y, leftLegs[i].transform.localPosition.z);
        }

        for (int i = 0; i < rightLegs.Length; i++)
        {
            rightLegs[i].transform.localPosition = new Vector3(rightLegStart[i], rightLegs[i].transform.localPosition.y, rightLegs[i].transform.localPosition.z);
        }

    }

}
