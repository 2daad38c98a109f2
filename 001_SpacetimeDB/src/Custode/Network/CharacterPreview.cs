/*
 * Renders an off-screen character portrait into a render texture for as long as callers keep
 * feeding it a look each frame. Feed and FeedLook store the look and stamp the current frame.
 * LateUpdate builds the rig lazily from the network manager's remote model, then dresses and spins
 * it, and hides it once feeding has stopped for more than three frames. The render pipeline
 * callbacks change the directional light only while the preview camera renders, and restore it
 * afterwards. OnGUI draws the texture only when the look came through Feed.
 */
using Custode.Art;
using Custode.UI;
using UnityEngine;
using UnityEngine.Rendering;

namespace Custode.Network
{
    public class CharacterPreview : MonoBehaviour
    {
        /// <summary>
        /// Layer 31 isolates the preview: the rig and everything under it sit on it, and the
        /// preview camera culls everything else.
        /// </summary>
        const int Layer = 31; static Look look; static bool drawSelf;
        GameObject rig; Animator anim; Camera cam; RenderTexture rt;
        /// <summary>
        /// These are the light values saved in OnBegin and restored in OnEnd; swapped stops a
        /// restore when nothing was saved.
        /// </summary>
        Light sun; float sunI; Color sunC; Quaternion sunR; bool swapped;
        float yaw = 160f;
        public static Texture Image { get; private set; }
        static int fedFrame=-100;
        public static void Feed(bool show, int race,int cls,int hair,int hairColor,int skin,int eyes,int build,int marking,int cloth,bool female,bool beard,float height)
        {
            // With show false the frame stamp is not renewed, so the portrait hides three frames
            // later.
            if(!show) return;
            look = new Look{Race=race,HairStyle=hair,HairColor=hairColor,Skin=skin,Eyes=eyes,Build=build,Marking=marking,ClothColor=cloth,Female=female,Beard=beard,Outfit=Dresser.ClassOutfit(cls),Key=VrmRoster.RaceKey(race,female)};
            fedFrame=Time.frameCount;drawSelf=true;
        }
        /// Aspetto nel quale si entra: lo stesso ritratto, senza disegnare la sua parte della finestra di creazione.
        public static void FeedLook(Look l) { look=l; fedFrame=Time.frameCount;drawSelf=false; }
        /// <summary>
        /// Example: fed at frame 100, the preview stays active through frame 103 and hides at 104.
        /// </summary>
        static bool Active=>Time.frameCount-fedFrame<=3;
        
        void OnEnable(){RenderPipelineManager.beginCameraRendering+=OnBegin;RenderPipelineManager.endCameraRendering+=OnEnd;}
        void OnDisable(){RenderPipelineManager.beginCameraRendering-=OnBegin;RenderPipelineManager.endCameraRendering-=OnEnd;}
        /// <summary>
        /// This recurses, so every descendant joins the preview layer.
        /// </summary>
        static void SetLayer(Transform t){ t.gameObject.layer=Layer;foreach(Transform c in t)SetLayer(c); }
        
        bool Ensure()
        {
            // Returns false until the network manager and its remote model exist, so LateUpdate
            // retries every frame.
            if(rig)return true;
            var nm=NetworkManager.Instance;if(!nm||!nm.RemoteModel)return false;
            rig=new GameObject("AnteprimaPersonaggio");rig.transform.position=new Vector3(0,-400f,0);
            var body=Object.Instantiate(nm.RemoteModel,rig.transform);body.name="Modello";
            body.transform.localPosition=Vector3.zero;body.transform.localRotation=Quaternion.identity;
            anim=body.GetComponent<Animator>();if(!anim)anim=body.AddComponent<Animator>();
            if(!anim.avatar&&nm.RemoteAvatar)anim.avatar=nm.RemoteAvatar;
            if(nm.RemoteAnimator)anim.runtimeAnimatorController=nm.RemoteAnimator;
            anim.applyRootMotion=false; // niente root motion: il modello resta fermo sul posto
            body.AddComponent<Custode.Player.AnimationEventReceiver>();
            // Removing the colliders keeps the copy out of scene physics.
            foreach(var c in body.GetComponentsInChildren<Collider>())Object.Destroy(c);
            SetLayer(rig.transform);
            rt=new RenderTexture(512,768,24,RenderTextureFormat.ARGB32);rt.name="Anteprima";
            rt.antiAliasing=2;
            var go=new GameObject("CameraAnteprima");go.transform.SetParent(rig.transform,false);
            go.transform.localPosition=new Vector3(0,1.05f,3.9f);
            go.transform.LookAt(rig.transform.position+new Vector3(0,0.95f,0));
            cam=go.AddComponent<Camera>();cam.fieldOfView=30f;
            cam.cullingMask=1<<Layer; // solo il layer 31
            cam.clearFlags=CameraClearFlags.SolidColor;
            cam.backgroundColor=new Color(0.05f,0.06f,0.11f,0f);
            cam.targetTexture=rt;cam.depth=-5f;
            cam.nearClipPlane=0.1f;cam.farClipPlane=20f;
            Image=rt;return true;
        }
        
        // Ogni frame attivo: il modello si veste e ruota lentamente.
        void LateUpdate()
        {
            if(!Active){if(rig&&rig.activeSelf)rig.SetActive(false);return;}
            if(!Ensure())return;
            if(!rig.activeSelf)rig.SetActive(true);
            // The layer is re-applied after dressing so that any objects Dress adds are also seen
            // by the preview camera.
            Dresser.Dress(anim,look);SetLayer(rig.transform);
            // The model turns at 22 degrees per second, so a full turn takes about 16 seconds.
            yaw+=Time.deltaTime*22f;
            anim.transform.localRotation=Quaternion.Euler(0,yaw,0);
            anim.SetFloat("Speed",0f);anim.SetFloat("MotionSpeed",1f);anim.SetBool("Grounded",true);
            // La camera principale non deve vedere il layer 31 dell'anteprima.
            var main=Camera.main;
            if(main && main!=cam) main.cullingMask &= ~(1<<Layer);
        }
        void OnBegin(ScriptableRenderContext ctx,Camera c)
        {
            if(!c||c!=cam)return;
            sun=RenderSettings.sun;
            // If RenderSettings has no sun, the first directional light found is used instead.
            if(!sun){foreach(var l in Object.FindObjectsByType<Light>(FindObjectsSortMode.None))if(l.type==LightType.Directional){sun=l;break;}}
            if(!sun)return;
            sunI=sun.intensity;sunC=sun.color;sunR=sun.transform.rotation;swapped=true;
            sun.intensity=1.25f;sun.color=new Color(1f,.96f,.9f);sun.transform.rotation=Quaternion.Euler(28,150,0);
        }
        void OnEnd(ScriptableRenderContext ctx,Camera c)
        {
            if(!c||c!=cam||!swapped||!sun)return;
            sun.intensity=sunI;sun.color=sunC;sun.transform.rotation=sunR;swapped=false;
        }
        void OnGUI()
        {
            if(!Active||!drawSelf||!rt)return;GUI.depth=-10;GUI.skin=CustodeSkin.Skin;
            float w=Mathf.Min(880,Screen.width-40),h=Mathf.Min(620,Screen.height-40);
            float mx=(Screen.width-w)/2f;Rect r;
            // If the margin beside the centred window is at least 240, the panel sits left of it.
            // Example: on a 1920x1080 screen, w=880, mx=520, pw=360, ph=540 and x=148.
            if(mx>=240f){float pw=Mathf.Min(mx-24f,360f),ph=Mathf.Min(pw*1.5f,h);r=new Rect(mx-pw-12f,(Screen.height-ph)/2f,pw,ph);}
            else r=new Rect(Screen.width-230f,20f,210f,315f);
            GUI.Box(r,GUIContent.none);
            GUI.DrawTexture(new Rect(r.x+6,r.y+6,r.width-12,r.height-12),rt,ScaleMode.ScaleToFit,true);
        }
    }
}
