/*
 * Runs one potion-making round after another. GetPotion picks four distinct names from the objects
 * prefabs, and SetTexts shows them in the recipe texts, so objectNames and recipeNeedsText share
 * the same indexes. Each frame, Update polls input, applies the camera pose for camIndex, and
 * checks whether all recipe texts are green. When they are, materialsCollected allows a click on
 * the "Finish" object. That click plays the boiling sound, drops the chosen ingredients, restores
 * the hidden items, and after a delay starts a new round with a different potion name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Called every frame from Update, so NextCam and PreviousCam only change camIndex and the pose
    /// follows on the next frame; an index outside 0 to 3 leaves the camera where it is.
    /// </summary>
    public void ReviewCam()
    {
        if (camIndex == 0)
        {
            cam.transform.position = new Vector3(0.357f, 2.711f, -0.397f);
            cam.transform.rotation = Quaternion.Euler(24.593f, -90, 0);
        }
        else if (camIndex == 1)
        {
            cam.transform.position = new Vector3(1.558f, 2.924f, -0.179f);
            cam.transform.rotation = Quaternion.Euler(24.432f, -118.75f, 0f);
        }
        else if (camIndex == 2)
        {
            cam.transform.position = new Vector3(3.302f, 3.534f, 11.533f);
            cam.transform.rotation = Quaternion.Euler(22.625f, -106.259f, 0);
        }
        else if (camIndex == 3)
        {
            cam.transform.position = new Vector3(-5.668f, 4.145f, 11.746f);
            cam.transform.rotation = Quaternion.Euler(31.575f, 122.931f, 0f);
        }
    }

    /// <summary>
    /// Steps forward with wrap-around, for example 2 to 3, then 3 to 0; values above 3 are left
    /// unchanged.
    /// </summary>
    public void NextCam()
    {
        if (camIndex <= 3)
        {
            if (camIndex >= 3)
                camIndex = 0;
            else
                camIndex += 1;
        }
    }

    /// <summary>
    /// Steps backward with wrap-around, for example 1 to 0, then 0 to 3; negative values are left
    /// unchanged.
    /// </summary>
    public void PreviousCam()
    {
        if (camIndex >= 0)
        {
            if (camIndex <= 0)
                camIndex = 3;
            else
                camIndex -= 1;
        }
    }

    private void Start()
    {
        // GetPotion must fill objectNames before SetTexts copies it into the recipe texts.
        GetPotion();
        SetTexts();
        PutObjectOnTransform();
        MakePotion();
        StartCoroutine(ShowMessage("Let's make some Potions for Tomorrow's sale But Where are the Ingredients ?", 7));
    }

    private void MakePotion()
    {
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length-1 can be drawn.
        string potion = potionNames[Random.Range(0, potionNames.Length)];
        potionName.text = potion;
        materialsCollected = false;
    }

    public void GetPotion()
    {
        // Draws repeatedly and keeps a name only if IndexOf finds it absent, so the loop runs
        // until four distinct names fill slots 0 to 3.
        int count = 0;
        while (count < 4)
        {
            randomObje = objects[Random.Range(0, objects.Length)].name;
            if (System.Array.IndexOf(objectNames, randomObje) == -1)
            {
                objectNames[count] = randomObje;
                count++;
            }
        }
        materialsCollected = false;
    }

    //Objelerin isimlerini değiştiriyor
    public void SetTexts()
    {
        for (int i = 0; i < recipeNeedsText.Length; i++)
        {
            recipeNeedsText[i].text = objectNames[i];
        }
    }

    /// <summary>
    /// Places each prefab at the witch transform with the same index.
    /// </summary>
    public void PutObjectOnTransform()
    {
        int tr = Random.Range(0, witch.Length);
        for (int i = 0; i < objects.Length; i++)
        {
            var spawned = Instantiate(objects[i], witch[i].transform.position, Quaternion.identity);
            // Unity appends "(Clone)" to instantiated names; restoring the prefab name lets
            // clicked objects compare equal to the entries in objectNames.
            spawned.name = objects[i].name;
        }
    }

    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))//ESC BASILIRSA ANA EKRANA DÖN
            SceneManager.LoadScene(0);

        // Clicks are handled before Validation, so an ingredient turned green this frame can open
        // the cauldron in the same frame.
        GetClickedObject();
        ReviewCam();
        PutBack();
        Validation();

        if (rotate)//SEÇİLEN MEYVE ETRAFINDA DÖNÜYOR
        {
            // Spins the held item about the world up axis through its own position, at 35 degrees
            // per second.
            obje.transform.RotateAround(obje.transform.position, Vector3.up, 35 * Time.deltaTime);
        }

        // The current dropped ingredient falls one unit per second until SpawnLastObjects replaces
        // or clears it.
        if (lastSpawned != null)
            lastSpawned.transform.position += new Vector3(0, -1 * Time.deltaTime, 0);

    }
    //TIKLANAN OBJE
    private void GetClickedObject()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100))
            {
                // PotionWait clears materialsCollected before its first wait, so further cauldron
                // clicks during brewing are ignored.
                if (materialsCollected)
                {
                    if (hit.collider.tag == "Finish")
                    {
                        StartCoroutine(ShowMessage("Nicee!", 3.5f));
                        boiling.Play();
                        StartCoroutine(PotionWait());
                        StartCoroutine(SpawnLastObjects());
                        GetBackItems();
                    }
                }

                if (hit.collider.tag == "Malzemeler") //ITEM TAGINA SAHİP İSE
                {
                    pickUp.Play();
                    PutItBack(hit); //YERİNE KOYUYOR
                    //CAMERANIN KARSISINA SPAWNLIYOR
                    if (cam.transform.position.x > 0) //X E GÖRE KONUM SEÇECEK
                    {
                        hit.collider.gameObject.transform.position = new Vector3(cam.transform.position.x - 1, cam.transform.position.y - .5f, cam.transform.position.z);
                    }
                    else
                    {
                        hit.collider.gameObject.transform.position = new Vector3(cam.transform.position.x + 1, cam.transform.position.y - .5f, cam.transform.position.z);
                    }
                    string name = hit.collider.gameObject.name;
                    // The color check runs before the text turns green, so the hide coroutine
                    // starts only on the first pick of each ingredient.
                    for (int i = 0; i < objectNames.Length; i++)
                    {
                        if (name == objectNames[i])
                        {
                            StartCoroutine(ShowMessage(subtitleTrue[Random.Range(0, subtitleTrue.Length)], 3.5f));
                            if (recipeNeedsText[i].color != Color.green)
                                StartCoroutine(findedObject(name));
                        }
                        if (name == recipeNeedsText[i].text)
                        {
                            recipeNeedsText[i].color = Color.green;
                        }
                    }
                    if (System.Array.IndexOf(objectNames, name) == -1)
                        StartCoroutine(ShowMessage(subtitleFalse[Random.Range(0, subtitleFalse.Length)], 3.5f));
                }
            }
        }
    }
    /// <summary>
    /// Holds the found items hidden after pickup, in order of discovery; sayac is the next free
    /// slot.
    /// </summary>
    public GameObject[] findObject = new GameObject[4];
    int sayac = 0;

    IEnumerator findedObject(string objectName)
    {
        // Reserves the slot before waiting, so two quick finds get different slots.
        int slot = sayac++;
        findObject[slot] = GameObject.Find(objectName);
        yield return new WaitForSeconds(2);
        if (sayac > slot) // else the cauldron has already given it back
            findObject[slot].SetActive(false);
    }

    /// <summary>
    /// Reactivates the four stored items and restarts slot numbering for the next round.
    /// </summary>
    private void GetBackItems()
    {
        for (int i = 0; i < 4; i++)
        {
            findObject[i].SetActive(true);
        }
        sayac = 0;
    }

    private void PutBack()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (obje != null)
            {
                obje.transform.position = pos;
                rotate = false;
            }
        }
    }

    GameObject obje;
    Vector3 pos;
    bool rotate;
    //ITEM İLK CLICK LEDİĞİNDE YERİNDEN ÇIKIYOR VE SONRASINDA İKİNCİ CLICK
    //YAPTIĞINDA TEKRAR YERİNE GİDİYOR
    private void PutItBack(RaycastHit hit)
    {
        if (obje != null)
        {
            obje.transform.position = pos;
            rotate = false;
        }
        obje = hit.collider.gameObject; //Tag li objeyi al
        pos = hit.collider.gameObject.transform.position;
        rotate = true;
    }

    bool bitir = false;
    private void Validation()
    {
        // bitir makes the message and the flag fire once per round; FinishPotion resets it.
        if (recipeNeedsText[0].color == Color.green && recipeNeedsText[1].color == Color.green && recipeNeedsText[2].color == Color.green && recipeNeedsText[3].color == Color.green)
        {
            if (!bitir)
            {
                StartCoroutine(ShowMessage("Let's Mix These Items", 3.5f));
                materialsCollected = true;
            }
            bitir = true;
        }
    }

    private void FinishPotion()
    {
        for (int i = 0; i < recipeNeedsText.Length; i++)
        {
            recipeNeedsText[i].color = Color.white;
            // GetPotion rejects names already present, so clearing every slot first makes all
            // names eligible again.
            objectNames[i] = "";
        }
        bitir = false;
        GetPotion();
        SetTexts();
        CreatePotionName();
        materialsCollected = false;
    }

    /// <summary>
    /// Timeline: 6 seconds of brewing, then a potion shown below the camera for 2 seconds, then the
    /// next round begins.
    /// </summary>
    IEnumerator PotionWait()
    {
        materialsCollected = false;
        yield return new WaitForSeconds(6f);
        StartCoroutine(ShowMessage("Potion is Ready to Sell", 3.5f));
        var potion = Instantiate(readyPotion[Random.Range(0, readyPotion.Length)], new Vector3(cam.transform.position.x - 1, cam.transform.position.y - 1.2f, cam.transform.position.z), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        Destroy(potion);
        FinishPotion();
    }

    /// <summary>
    /// Rerolls until the name differs from the current one, so two rounds in a row never share a
    /// potion name.
    /// </summary>
    private void CreatePotionName()
    {
        string last = potionName.text;
        do
        {
            MakePotion();
        } while (potionName.text == last);
    }

    int camIndex = 0;
    public GameObject[] readyPotion;
    public GameObject[] selectedObjects;
    public Transform spawnLast;

    /// <summary>
    /// Collects the prefabs whose names match a recipe name, in the order of the objects array. It
    /// then spawns them one per second at spawnLast, and each one falls until the next spawn
    /// replaces it.
    /// </summary>
    IEnumerator SpawnLastObjects()
    {
        int count = 0;
        for (int i = 0; i < objects.Length; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (objects[i].name == objectNames[j])
                {
                    selectedObjects[count] = objects[i];
                    count++;
                }
            }
        }

        for (int i = 0; i < selectedObjects.Length; i++)
        {
            yield return new WaitForSeconds(1f);
            lastSpawned = Instantiate(selectedObjects[i], spawnLast.transform.position, Quaternion.identity);
        }
        yield return new WaitForSeconds(1f);
        // One second after the last spawn, clearing lastSpawned stops the falling motion in
        // Update.
        lastSpawned = null;
    }

    GameObject lastSpawned;

    private string[] potionNames = { "Love Potion", "Health Potion", "Resistance Potion", "Mana Potion" };
    public GameObject[] objects = new GameObject[20];
    public string[] objectNames;
    private string[] subtitleFalse = { "I Don't Need This", "This Is Not On The List", "Are You Sure About That?", "Let's Check The List Again" };
    private string[] subtitleTrue = { "I Found", "Nice", "Done", "One More Thing is Lessen" };
    public Text[] recipeNeedsText;
    public Transform[] witch;
    private string randomObje;
    public Camera cam;
    public Text potionName;
    public Text subtitleText;
    public AudioSource boiling;
    public AudioSource pickUp;

    /// <summary>
    /// Set by Validation once all four recipe texts are green; it gates the cauldron click.
    /// </summary>
    public bool materialsCollected;


    /// <summary>
    /// Shows the message, then blanks the subtitle after time seconds.
    /// </summary>
    IEnumerator ShowMessage(string message, float time = 3.5f)
    {
        subtitleText.text = message;
        yield return new WaitForSeconds(time);
        subtitleText.text = "";
        yield return new WaitForSeconds(.5f); 
    }

}
