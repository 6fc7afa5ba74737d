using UnityEngine;

/// <summary>
/// 16:9の撮像サイズを見やすく調整する
/// </summary>
public class ControllingCameraAspectScript : MonoBehaviour
{

    /// <summary>
    /// initialize
    /// </summary>
	void Start()
    {
        // 元のサイズのaspect比
        float aspect = 1.7791667f;

        // 使っている環境のaspect比
        float baseAspect = (float)Screen.width / Screen.height;

        // 差分
        float gainAspect = baseAspect / aspect;

        // 使うcamera
        Camera gameCamera = GetComponent<Camera>();

        // 左右に黒を出すか上下に出すかの判定
        if (gainAspect < 1.0f)
        {
            // game Camera
            Rect cameraRect = gameCamera.rect;
            // 幅が縮小か
            cameraRect.width = 1.0f;
            // 高さ正常化
            cameraRect.height = gainAspect;
            // 左端正常化
            cameraRect.x = 0;
            // 上下に縮小と補正
            cameraRect.y = (1.0f - gainAspect) / 2.0f;

            // 補正適用
            gameCamera.rect = cameraRect;
        }
        else
        {
            // 逆数
            float temp = 1.0f / gainAspect;

            // game Camera
            Rect cameraRect = gameCamera.rect;
            // 幅が縮小か
            cameraRect.width = temp;
            // 高さ正常化
            cameraRect.height = 1.0f;
            // 左端正常化
            cameraRect.x = (1.0f - temp) / 2.0f;
            // 上下に縮小と補正
            cameraRect.y = 0;
            // 補正適用
            gameCamera.rect = cameraRect;
        }
    }
}
