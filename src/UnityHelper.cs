/*
 * Static helpers for screen-to-world mapping, GUI texture scaling, background-image setup and two
 * per-frame effects. The screen-to-world methods cast a ray from the main camera through a screen
 * point and return where it crosses a given height or depth plane. The scaling helpers fit a
 * GUITexture to the current screen. Pull and Burst are meant to be called every frame with a delta
 * time.
 */
using UnityEngine;

public class UnityHelper
{
    public static Vector3 ScreenHeightToWorld(Vector3 screenPos, float height)
    {
        Ray cameraRay = Camera.mainCamera.ScreenPointToRay(screenPos);

        float deltaHeight = height - cameraRay.origin.y;
        // Solves origin.y + t·direction.y = height for t. With origin y 10, direction y -0.5 and
        // height 0, deltaHeight is -10 and t is 20. A direction.y of 0 divides by zero and gives
        // infinite or NaN coordinates.
        float deltaTime = deltaHeight / cameraRay.direction.y;
        Vector3 worldPos = cameraRay.origin + (cameraRay.direction * deltaTime);
        return worldPos;
    }

    public static Vector3 ScreenDepthToWorld(Vector3 screenPos, float depth)
    {
        Ray cameraRay = Camera.mainCamera.ScreenPointToRay(screenPos);

        float deltaDepth = depth - cameraRay.origin.z;
        // Same solution along z. A ray parallel to the depth plane (direction.z of 0) gives
        // infinite or NaN coordinates.
        float deltaTime = deltaDepth / cameraRay.direction.z;
        Vector3 worldPos = cameraRay.origin + (cameraRay.direction * deltaTime);
        return worldPos;
    }

    public static Vector3 ScreenDepthToWorld(Vector2 screenPos, float depth)
    {
        return ScreenDepthToWorld(new Vector3(screenPos.x, screenPos.y, 0), depth);
    }

    public static GameObject CreateBackgroundImage(Texture2D image)
    {
        GameObject background = GameObject.CreatePrimitive(PrimitiveType.Cube);
        background.name = "BackgroundImage";
        background.renderer.material.shader = Resources.Load("RenvoBex/Visual/Shader/FlatShader") as Shader;
        background.renderer.material.mainTexture = image;

        // Each call adds another BackgroundImage component to the camera, which sizes and follows
        // this cube.
        BackgroundImage script = Camera.mainCamera.gameObject.AddComponent(typeof(BackgroundImage)) as BackgroundImage;
        script.ImageBox = background;
        return background;
    }

    public static void ScaleGuiTexFull(GUITexture texture, int texWidth, int texHeight)
    {
        // Fits the texture to the full screen height, keeps its aspect and centres it. A 1024×512
        // texture on a 768-high screen gets aspect 2, width 1536 and inset (-768, -384, 1536,
        // 768).
        float texAspect = (float)texWidth / texHeight;
        float myHeight = Screen.height;
        float myWidth = texAspect * myHeight;
        float myX = -myWidth / 2.0f;
        float myY = -myHeight / 2.0f;
        
        // A zero local scale leaves the pixel inset as the only source of the texture's drawn
        // size.
        texture.transform.localScale = new Vector3(0,0, texture.transform.localScale.z);    
        texture.pixelInset = new Rect(myX, myY, myWidth, myHeight);
    }

    public static void ScaleGuiTex(GUITexture texture, int originalScreenWidth, int originalScreenHeight, bool reposition)
    {
        float original = (float)originalScreenWidth / originalScreenHeight;
        float me = (float)Screen.width / Screen.height;

        if (reposition)
        {
            Vector3 pos = texture.transform.position;

            // Converts the viewport x to pixels in the original layout, scales its offset from
            // centre by the height ratio, and re-centres it. For pos.x 0.75 on 1024×768 shown at
            // 1280×720: 768 px, 256 from centre, ×0.9375 = 240, +640 = 880, and 880/1280 = 0.6875.
            float currDist = pos.x * originalScreenWidth;

            float originalDist = currDist - (originalScreenWidth / 2f);

            float resDif = (float)Screen.height / originalScreenHeight;
            float px = originalDist * resDif;
            float placeX = px + (Screen.width / 2f);

            pos.x = placeX / Screen.width;
            texture.transform.position = pos;

            Debug.Log(string.Format("originalPos {0}, originalDist {1}, resDif {2}, currentDist {3}, currentPos {4}, pos.x {5}", currDist, originalDist, resDif, px, placeX, pos.x));
        }

        Vector3 local = texture.transform.localScale;
        // Scales width by the original aspect over the current one. A 1024×768 design on 1280×720
        // gives 1.333/1.778 = 0.75.
        local.x *= original / me;
        texture.transform.localScale = local;
    }

    public static void Pull(Transform transform, Vector3 wantedPos, float moveSpeed, float dt)
    {
        Vector3 currentPos = transform.position;
        // Moves moveSpeed·dt of the remaining gap on each call, so motion eases in. Speed 5 with
        // dt 0.1 covers half the gap, and a product above 1 overshoots the target.
        Vector3 newPos = currentPos + ((wantedPos - currentPos) * moveSpeed * dt);
        transform.position = newPos;
    }

    public static void Burst(GameObject gameObject, float dt, float growRate, float fadeRate)
    {
        // Grows the object uniformly and lowers its alpha at rates scaled by dt. From alpha 1 with
        // fadeRate 2, the alpha reaches 0 after a total dt of 0.5.
        gameObject.transform.localScale += dt * growRate * Vector3.one;

        Color color = gameObject.renderer.material.color;
        float newAlpha = color.a - dt * fadeRate;
        Color newColor = new Color(color.r, color.g, color.b, newAlpha);
        gameObject.renderer.material.color = newColor;

        // The object is destroyed here, so callers must stop using it once alpha reaches zero.
        if (newColor.a <= 0)
            GameObject.DestroyImmediate(gameObject);
    }
}
