/*
 * Builds the map object with its per-map prefabs and merchant spots, the twenty cat prefabs and
 * the inactive merchant cat. It then gives the cat generator to the stage and time managers.
 */
using System;
using UnityEngine;

// The main scene: the map (one prefab set per five stages), the cats and the merchant.
static partial class Scenes
{
    static GenerateCatAuto genCat;

    static void MapAndCats()
    {
        GameObject map = Obj("Map");
        genCat = Add<GenerateCatAuto>(map);
        BuildMapManager b = Add<BuildMapManager>(map);
        b.GenCat = genCat;
        b.lstPoint = new GameObject[Maps];
        b.lstBox = new GameObject[Maps];
        b.lstBg = new GameObject[Maps];
        b.lstCatMarchant = new Transform[Maps];
        for (int k = 0; k < Maps; k++) {
            GameObject points = Prefab(Obj("Points" + (k + 1)));
            for (int j = 0; j < 6; j++) {
                // Six points 60 degrees apart on an ellipse 2.5 wide and 3 high, turned 12 degrees
                // further for each map: for map k = 1, point j = 0 sits near (2.45, 0.62).
                float a = (j * 60 + k * 12) * MathF.PI / 180;
                Obj("Point" + j, points.transform, 2.5f * MathF.Cos(a), 3f * MathF.Sin(a)).AddComponent<Pointer>();
            }
            b.lstPoint[k] = points;
            b.lstBox[k] = Prefab(Obj("Box" + (k + 1)));
            b.lstBg[k] = Prefab(Obj("Backdrop" + (k + 1)));
            b.lstBg[k].AddComponent<SpriteRenderer>();
            // Merchant spots stay live children of Map and step left 0.2 per map: x is 2.8 for the
            // first and 1.0 for the tenth.
            b.lstCatMarchant[k] = Obj("MerchantPlace" + (k + 1), map.transform, 2.8f - k * 0.2f, -3.6f).transform;
        }
        genCat.m_TapEffect = Prefab(New<TapEffect>("TapEffect")).gameObject;
        genCat.cats = new Cat2[Cats];
        for (int i = 0; i < Cats; i++) {
            Cat2 c = Prefab(New<Cat2>("Cat" + (i + 1)));
            // Cat ids are 1-based: Cat1 has IdCat 1.
            c.IdCat = i + 1;
            c.posCenter = Obj("posCenter", c.transform, 0, 0.3f).transform;
            c.m_Animation = Spine("Spine", c.transform, true);
            c.render = c.m_Animation.gameObject.AddComponent<Renderer>();
            genCat.cats[i] = c;
        }
        Set(stage, "m_GenCat", genCat);
        time.m_GenCat = genCat;

        Cat99 m = New<Cat99>("Merchant", null, false);
        m.m_CatMarchant = merchant;
        merchant.m_Cat = m.gameObject;
    }
}
