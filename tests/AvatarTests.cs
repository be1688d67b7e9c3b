/*
 * Builds the second game's avatar scene, then calls the face, clothes and name managers' setters
 * and reads back what the avatar parts show. Build registers the AvatarSprites asset and builds
 * managers holding normal (N) and cartoon (C) texture and sprite sets, plus renderers, a hair
 * image and texts, each carrying OnPlayerUpdate and its own *Update component; two frames then
 * start them before any setter runs. Every blank texture and sprite is named set prefix + part +
 * index, so an assert can spot a choice by name: "NBodyM1" is the normal set's second male body
 * texture.
 */
using System;
using _000_Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shared by the second game's tests (src/_000_Game): blank art.
static class SecondGame
{
    /// <summary>
    /// CreateInstance has already sent Awake and OnEnable, so fill sets fields on a started asset.
    /// </summary>
    public static T Asset<T>(Action<T> fill) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        fill(asset);
        return asset;
    }

    /// <summary>
    /// Makes n one-pixel textures named name plus index, so Tex("NBodyM", 2) gives NBodyM0 and
    /// NBodyM1.
    /// </summary>
    public static Texture[] Tex(string name, int n)
    {
        var t = new Texture[n];
        for (int i = 0; i < n; i++)
        {
            t[i] = new Texture2D(1, 1, TextureFormat.RGBA32, false, false) { name = name + i };
        }
        return t;
    }

    public static Sprite[] Spr(string name, int n)
    {
        var s = new Sprite[n];
        for (int i = 0; i < n; i++)
        {
            // No texture behind the sprite; only its name, name plus index, is read by the
            // asserts.
            s[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero, 1f);
            s[i].name = name + i;
        }
        return s;
    }
}

// The avatar: face and clothes choices reach the *Update components through PlayerAvatarManager.
public class AvatarTests : World
{
    /// <summary>
    /// The registered AvatarSprites asset; the first test expects the choices not to be written
    /// into its baseNormal.
    /// </summary>
    PlayerAvatarSpriteReferences asset;
    PlayerFaceManager face;
    PlayerClothesManager clothes;
    MeshRenderer body, cartoonBody, head;
    Image hair;
    TextMeshProUGUI playerName, displayName;
    CanvasGroup label;

    static PlayerTextureHeadScriptable Head(string set)
    {
        // Both sexes share one single-frame texture array, so any head from this set shows set +
        // "Head0".
        return SecondGame.Asset<PlayerTextureHeadScriptable>(h => h.male = h.female = SecondGame.Tex(set + "Head", 1));
    }

    /// <summary>
    /// Two heads, two body colours per sex and one hair type with three colours; SetBodyColor(1) is
    /// expected to give body index 1 and head 1, whose only frame is NHead0.
    /// </summary>
    static PlayerFaceManager.PlayerAvatarTextures Textures(string set)
    {
        return new PlayerFaceManager.PlayerAvatarTextures
        {
            head = new[] { Head(set), Head(set) },
            body = SecondGame.Asset<PlayerTextureBodyScriptable>(b => { b.male = SecondGame.Tex(set + "BodyM", 2); b.female = SecondGame.Tex(set + "BodyF", 2); }),
            hairType = new[] { SecondGame.Asset<PlayerTextureHairScriptable>(h => h.texture = SecondGame.Tex(set + "Hair", 3)) },
        };
    }

    /// <summary>
    /// One hair type with three colours per sex, which HairColourStepsWrapAroundTheColours steps
    /// through.
    /// </summary>
    static PlayerFaceManager.PlayerAvatarSprites Sprites(string set)
    {
        return new PlayerFaceManager.PlayerAvatarSprites
        {
            head = new[] { SecondGame.Asset<PlayerSpriteHeadScriptable>(h => h.male = h.female = SecondGame.Spr(set + "Head", 1)), SecondGame.Asset<PlayerSpriteHeadScriptable>(h => h.male = h.female = SecondGame.Spr(set + "Head", 1)) },
            hairType = new[] { SecondGame.Asset<PlayerSpriteHairScriptable>(h => { h.maleSprite = SecondGame.Spr(set + "HairM", 3); h.femaleSprite = SecondGame.Spr(set + "HairF", 3); }) },
        };
    }

    /// <summary>
    /// The shirt has two named colours and the apron one; the cap keeps hair shown and has a name,
    /// while the helm hides hair and has no name.
    /// </summary>
    static PlayerClothesManager.PlayerClothesTexture Clothes(string set)
    {
        return new PlayerClothesManager.PlayerClothesTexture
        {
            clothes = new[]
            {
                SecondGame.Asset<PlayerTextureClothesScriptable>(c => { c.textureMale = c.textureFemale = SecondGame.Tex(set + "Shirt", 2); c.displayName = new[] { "Red Shirt", "Blue Shirt" }; }),
                SecondGame.Asset<PlayerTextureClothesScriptable>(c => { c.textureMale = c.textureFemale = SecondGame.Tex(set + "Apron", 1); c.displayName = new[] { "Apron" }; }),
            },
            cape = new[] { SecondGame.Asset<PlayerTextureCapeScriptable>(c => { c.textureMale = c.textureFemale = SecondGame.Tex(set + "Cape", 1); c.isHairEnabled = new[] { true }; c.displayName = new[] { "Red Cape" }; }) },
            helmet = new[]
            {
                SecondGame.Asset<PlayerTextureHelmetScriptable>(h => { h.texture = SecondGame.Tex(set + "Cap", 1); h.isHairEnabled = new[] { true }; h.displayName = new[] { "Cap" }; }),
                SecondGame.Asset<PlayerTextureHelmetScriptable>(h => { h.texture = SecondGame.Tex(set + "Helm", 1); h.isHairEnabled = new[] { false }; }),
            },
        };
    }

    static T Avatar<T>(string name, Transform parent = null) where T : Component
    {
        // Node is the World helper; the part is made under parent when one is given.
        var t = Node(name, parent).AddComponent<T>();
        if (t is Renderer r)
        {
            // A material lets the tests read material.mainTexture from renderers.
            r.sharedMaterial = new Material((Shader)null);
        }
        t.gameObject.AddComponent<OnPlayerUpdate>();
        return t;
    }

    void Build()
    {
        asset = SecondGame.Asset<PlayerAvatarSpriteReferences>(a => a.baseIsHairEnabled = true);
        // Registered before Host.Build creates the managers.
        Host.RegisterAsset("AvatarSprites", () => asset);
        Host.Build(() =>
        {
            var managers = new GameObject("AvatarManagers");
            managers.AddComponent<AvatarScriptableInstance>();
            managers.AddComponent<PlayerAvatarManager>();
            managers.AddComponent<PlayerNameManager>();
            face = managers.AddComponent<PlayerFaceManager>();
            // SetField writes the managers' fields by name: N sets for the normal parts, C sets
            // for the cartoon ones.
            Scenes.SetField(face, "textures", Textures("N"));
            Scenes.SetField(face, "sprites", Sprites("N"));
            Scenes.SetField(face, "texturesCartoon", Textures("C"));
            Scenes.SetField(face, "spritesCartoon", Sprites("C"));
            clothes = managers.AddComponent<PlayerClothesManager>();
            Scenes.SetField(clothes, "texture", Clothes("N"));
            Scenes.SetField(clothes, "textureCartoon", Clothes("C"));

            body = Avatar<MeshRenderer>("Body");
            body.gameObject.AddComponent<BodyUpdate>();
            head = Avatar<MeshRenderer>("Head");
            head.gameObject.AddComponent<HeadUpdate>();
            Scenes.SetField(head.gameObject.AddComponent<_000_Game.SpriteSystem.MonoBehaviour.MaterialChange.MatChangeTexture>(), "arrTextures", new Texture[0]);
            cartoonBody = Avatar<MeshRenderer>("CartoonBody");
            // isCartoon makes this body read the C set, so the same choice is expected to show
            // CBodyM1.
            Scenes.SetField(cartoonBody.gameObject.AddComponent<BodyUpdate>(), "isCartoon", true);
            hair = Avatar<Image>("HairHd");
            // isHd makes the hair image take its sprite from the sprite sets.
            Scenes.SetField(hair.gameObject.AddComponent<HairUpdate>(), "isHd", true);
            playerName = Avatar<TextMeshProUGUI>("PlayerName");
            playerName.gameObject.AddComponent<PlayerNameUpdate>();
            label = Node("ItemLabel").AddComponent<CanvasGroup>();
            // The display name sits under the label, whose CanvasGroup alpha the tests expect to
            // hide an empty name.
            displayName = Avatar<TextMeshProUGUI>("DisplayName", label.transform);
            displayName.gameObject.AddComponent<DisplayNameUpdate>();
        });
        Frames(2);
    }

    [Fact]
    public void FaceClothesAndNameChoicesReachTheAvatarParts()
    {
        Build();
        // true is expected to pick the male textures and sprites, as the M names below show.
        face.SetSexType(true);
        face.SetBodyColor(1);
        face.SetHairType(0);
        PlayerNameManager.instance.SetPlayerName("Rex");
        clothes.SetCapeType(0);

        Assert.Equal("NBodyM1", body.material.mainTexture.name);
        Assert.Equal("NHead0", head.material.mainTexture.name);
        Assert.Equal("CBodyM1", cartoonBody.material.mainTexture.name);
        Assert.Equal("NHairM0", hair.sprite.name);
        Assert.True(hair.enabled);
        Assert.Equal("Rex", playerName.text);
        Assert.Equal("Red Cape", displayName.text);
        Assert.Equal(1f, label.alpha);
        // The choices land elsewhere, not in the registered asset's baseNormal.
        Assert.Null(asset.baseNormal.body);
    }

    // A body colour whose head has fewer frames, picked while the head cycles, shows its frame and the head cycles again on the first colour.
    [Fact]
    public void PickingAHeadWithFewerFramesWhileItCyclesKeepsTheHeadAnimating()
    {
        Build();
        var textures = Textures("N");
        // The set is swapped after Build; head 0 now cycles three frames, Blink0 to Blink2.
        textures.head[0] = SecondGame.Asset<PlayerTextureHeadScriptable>(h => h.male = h.female = SecondGame.Tex("Blink", 3));
        Scenes.SetField(face, "textures", textures);
        face.SetBodyColor(0);
        // Eight frames into the cycle, then a switch to the single-frame head.
        Frames(8);
        face.SetBodyColor(1);
        Frames(30);
        // After 30 frames the single-frame head shows its only frame.
        Assert.Equal("NHead0", head.material.mainTexture.name);
        face.SetBodyColor(0);
        string seen = "";
        // Names seen over 30 frames; Blink2 among them shows the head cycled again up to its last
        // frame.
        for (int i = 0; i < 30; i++)
        {
            Frames(1);
            seen += head.material.mainTexture.name;
        }
        Assert.Contains("Blink2", seen);
    }

    /// <summary>
    /// No SetSexType call, so female sprites; with three colours, 1 gives index 1, -1 from 0 wraps
    /// to 2, and three steps of 1 wrap back to 0.
    /// </summary>
    [Theory]
    [InlineData(new[] { 1 }, "NHairF1")]
    [InlineData(new[] { -1 }, "NHairF2")]
    [InlineData(new[] { 1, 1, 1 }, "NHairF0")]
    public void HairColourStepsWrapAroundTheColours(int[] steps, string expected)
    {
        Build();
        face.SetHairType(0);
        foreach (int step in steps)
        {
            face.SetHairColor(step);
        }
        Assert.Equal(expected, hair.sprite.name);
    }

    [Fact]
    public void HelmetWithoutHairHidesHairAndItsEmptyNameHidesTheLabel()
    {
        Build();
        face.SetHairType(0);
        // Helm has isHairEnabled false and no display name, so hair and label are expected hidden.
        clothes.SetHelmetType(1);
        Assert.False(hair.enabled);
        Assert.Equal(0f, label.alpha);
        // The cap brings the hair back and names the label.
        clothes.SetHelmetType(0);
        Assert.True(hair.enabled);
        Assert.Equal("Cap", displayName.text);
    }

    [Fact]
    public void SwitchingToClothesWithFewerColoursWearsTheirFirstColour()
    {
        Build();
        clothes.SetClothesType(0);
        // Colour 1 of the shirt is its second name, Blue Shirt.
        clothes.SetClothesColor(1);
        Assert.Equal("Blue Shirt", displayName.text);
        // The apron has one colour, so the chosen colour 1 is expected to fall back to 0.
        clothes.SetClothesType(1);
        Assert.Equal("Apron", displayName.text);
        // The worn texture is read from AvatarScriptableInstance.Avatar rather than the registered
        // asset.
        Assert.Equal("NApron0", AvatarScriptableInstance.Avatar.baseNormal.clothes.name);
    }
}
