/*
 * Fills one jigsaw card from a PVE config entry. SetData writes the entry's texts, then looks up
 * the player's first-level record for that id. With no record, only the decorate part stays
 * visible. Otherwise it loads the id's SpriteArray once into spriteCache, shows one piece per set
 * bit of PhotoSigns, and shows the completed part once the shown count reaches the number of
 * photodebris entries.
 */
using System.Collections.Generic;
using ScriptProject.Config;
using ScriptProject.Player;
using UnityEngine;
using UnityEngine.UI;

public partial class UIJigsawpopup
{
    public class PicGrid
    {
        const string spriteName = "ui_sprite_jigsaw_{0}.prefab";
        const string picName = "ui_jigsaw_{0}_{1}";
        UIJigsawpopup parentUI;
        Transform decorateTrans, getalljigsawTrans, jigsawbuildTrans;
        Text tipText, nameText, missiondescribe1Text, missiondescribe2Text;

        /// <summary>
        /// Keyed by the formatted sprite-asset name, so each jigsaw id is loaded at most once per
        /// card; a result with no SpriteArray is stored too and reused.
        /// </summary>
        Dictionary<string, SpriteArray> spriteCache = new Dictionary<string, SpriteArray>();

        public PicGrid(Transform rootObject, UIJigsawpopup parent)
        {
            parentUI = parent;

            transform = rootObject;
            gameObject = transform.gameObject;

            decorateTrans = transform.Find("decorate");
            jigsawbuildTrans = transform.Find("jigsawbuild");
            getalljigsawTrans = transform.Find("getalljigsaw");

            tipText = transform.Find("tip").GetComponent<Text>();
            nameText = decorateTrans.Find("missionname").GetComponent<Text>();
            missiondescribe1Text = decorateTrans.Find("missiondescribe1").GetComponent<Text>();
            missiondescribe2Text = getalljigsawTrans.Find("missiondescribe2").GetComponent<Text>();
        }

        public Transform transform { get; protected set; }
        public GameObject gameObject { get; protected set; }

        public void SetData(PVEMainMapConfig.ConfigData pveData)
        {
            gameObject.name = pveData.id.ToString();
            tipText.text = pveData.tiptext;
            nameText.text = pveData.name;
            missiondescribe1Text.text = pveData.context;
            missiondescribe2Text.text = missiondescribe1Text.text;
            var pass = PlayerData.Pve.GetFirstLevel(pveData.id);
            decorateTrans.gameObject.SetActive(true);

            if (pass == null)
            {
                getalljigsawTrans.gameObject.SetActive(false);
                jigsawbuildTrans.gameObject.SetActive(false);
            }
            else
            {
                string sName = string.Format(spriteName, pveData.id);
                if (!spriteCache.ContainsKey(sName))
                {
                    SpriteArray sa = ((GameObject)parentUI.LoadAsset(sName)).GetComponent<SpriteArray>();
                    spriteCache.Add(sName, sa);
                }
                var sprites = spriteCache[sName];
                // If the asset had no SpriteArray, both jigsaw parts stay hidden.
                if (sprites == null)
                {
                    getalljigsawTrans.gameObject.SetActive(false);
                    jigsawbuildTrans.gameObject.SetActive(false);
                    return;
                }
                jigsawbuildTrans.gameObject.SetActive(true);
                int max = jigsawbuildTrans.childCount;
                int shownCount = 0;
                for (int i = 0; i < max; ++i)
                {
                    var trans = jigsawbuildTrans.GetChild(i);
                    // Bit i of PhotoSigns decides whether child i is shown, so PhotoSigns 5
                    // (binary 101) shows children 0 and 2 and hides child 1.
                    var show = (pass.PhotoSigns >> i) & 1;
                    if (0 == show)
                    {
                        trans.gameObject.SetActive(false);
                        continue;
                    }
                    shownCount++;
                    // Piece sprite names come from the id and the child index, so id 12 and index
                    // 3 give "ui_jigsaw_12_3".
                    string pName = string.Format(picName, pveData.id, i);
                    Image img = trans.GetComponent<Image>();
                    img.sprite = sprites[pName];

                    trans.gameObject.SetActive(true);
                }

                // The completed view appears only when at least as many pieces are shown as
                // photodebris has entries, so 3 shown out of 4 keeps it hidden.
                if (shownCount < pveData.photodebris.Length)
                {
                    getalljigsawTrans.gameObject.SetActive(false);
                }
                else
                {
                    getalljigsawTrans.gameObject.SetActive(true);
                }
            }
        }
    }
}
