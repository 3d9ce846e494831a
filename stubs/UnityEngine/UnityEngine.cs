// Stand-in of the Unity engine (UnityEngine.dll), since Unity can't run here: only the members that the
// scripts and the example call. PlayerLoop runs the scripts' messages (Awake, OnEnable, Start, FixedUpdate),
// Invoke and coroutines frame by frame, as Unity's player would.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // copies the object with its children and components; references inside the copy point into the copy
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<object, object> copias = new Dictionary<object, object>();
            // Unity accepts any Object and names the copy with a "(Clone)" suffix; this stub
            // handles only GameObjects, a component fails the cast, and the copy keeps the
            // original name.
            GameObject copia = ((GameObject)(Object)original).Copia(copias);
            foreach (Component componente in copias.Values.OfType<Component>())
            {
                foreach (FieldInfo campo in componente.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object valor = campo.GetValue(componente);
                    if (valor != null && copias.TryGetValue(valor, out object novo))
                    {
                        campo.SetValue(componente, novo);
                    }
                }
            }
            copia.Entra();
            return (T)(Object)copia;
        }

        public static void Destroy(Object obj)
        {
            // Unity destroys at the end of the frame and accepts components too; here only a
            // GameObject passes the cast, and it leaves the scene at once without receiving
            // OnDisable or OnDestroy.
            GameObject gameObject = (GameObject)obj;
            gameObject.Sai();
            gameObject.transform.SetParent(null);
        }

        /// <summary>
        /// Empty here; Unity keeps such an object across scene loads, which this stub never
        /// performs.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        internal Object Clona()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> componentes = new List<Component>();
        private bool ativo = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.cena.Add(this);
        }

        public bool activeSelf => ativo;

        public bool activeInHierarchy => ativo && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // the newest active object of that name
        public static GameObject Find(string name)
        {
            return PlayerLoop.cena.LastOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public Component AddComponent(Type componentType)
        {
            Component componente = (Component)Activator.CreateInstance(componentType);
            componente.gameObject = this;
            componentes.Add(componente);
            if (componente is MonoBehaviour script)
            {
                PlayerLoop.Acorda(script);
            }
            return componente;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return componentes.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity; activating sends Awake and OnEnable
        /// as Unity does.
        /// </summary>
        public void SetActive(bool value)
        {
            bool antes = activeInHierarchy;
            ativo = value;
            if (!antes)
            {
                Entra();
            }
        }

        // calls the method on every script of this object and of its ancestors
        public void SendMessageUpwards(string methodName)
        {
            // A name that no script defines is ignored silently, whereas Unity's default options
            // report an error for a message without a receiver.
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (MonoBehaviour script in t.gameObject.componentes.OfType<MonoBehaviour>().ToArray())
                {
                    PlayerLoop.Send(script, methodName);
                }
            }
        }

        internal void Entra()
        {
            if (!activeInHierarchy || !PlayerLoop.cena.Contains(this))
            {
                return;
            }
            foreach (MonoBehaviour script in componentes.OfType<MonoBehaviour>().ToArray())
            {
                PlayerLoop.Acorda(script);
            }
            foreach (Transform filho in transform.ToArray())
            {
                filho.gameObject.Entra();
            }
        }

        internal void Sai()
        {
            PlayerLoop.cena.Remove(this);
            foreach (Transform filho in transform)
            {
                filho.gameObject.Sai();
            }
        }

        internal GameObject Copia(Dictionary<object, object> copias)
        {
            GameObject copia = new GameObject(name) { ativo = ativo };
            copias[this] = copia;
            copias[transform] = copia.transform;
            foreach (Component componente in componentes)
            {
                Component novo = (Component)componente.Clona();
                novo.gameObject = copia;
                copia.componentes.Add(novo);
                copias[componente] = novo;
            }
            foreach (Transform filho in transform)
            {
                filho.gameObject.Copia(copias).transform.SetParent(copia.transform, false);
            }
            return copia;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable<Transform>
    {
        private readonly List<Transform> filhos = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation;

        public Transform parent { get; private set; }

        /// <summary>
        /// worldPositionStays is ignored and position never changes, whereas Unity keeps the world
        /// position when that argument is true.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            this.parent?.filhos.Remove(this);
            this.parent = parent;
            parent?.filhos.Add(this);
        }

        public IEnumerator<Transform> GetEnumerator()
        {
            return filhos.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.chamadas.Add(new PlayerLoop.Chamada { alvo = this, metodo = methodName, falta = time, repete = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.chamadas.RemoveAll(c => c.alvo == this && c.metodo == methodName);
        }

        /// <summary>
        /// Unlike Unity, this returns no Coroutine and ignores yielded values, so a routine
        /// advances one step per frame even after yielding a wait that Unity would honour.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Passo(routine);
        }
    }

    // The player's loop: frames of 0.02 s; Invoke counts game time, which Time.timeScale scales
    public static class PlayerLoop
    {
        public const float FRAME = 0.02f;

        internal class Chamada
        {
            public MonoBehaviour alvo;
            public string metodo;
            public float falta;
            public float repete;
        }

        internal static readonly List<GameObject> cena = new List<GameObject>();
        internal static readonly List<Chamada> chamadas = new List<Chamada>();
        private static readonly List<IEnumerator> rotinas = new List<IEnumerator>();
        private static readonly HashSet<MonoBehaviour> acordados = new HashSet<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> iniciados = new HashSet<MonoBehaviour>();

        // the scene's objects, oldest first
        public static IEnumerable<GameObject> Objects => cena.ToArray();

        public static void Reset()
        {
            cena.Clear();
            chamadas.Clear();
            rotinas.Clear();
            acordados.Clear();
            iniciados.Clear();
            Time.timeScale = 1;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FRAME / 2; t += FRAME)
            {
                // Only Start and FixedUpdate are sent; Unity would also send Update and LateUpdate
                // every frame.
                MonoBehaviour[] ativos = cena.Where(g => g.activeInHierarchy).SelectMany(g => g.componentes.OfType<MonoBehaviour>()).ToArray();
                foreach (MonoBehaviour script in ativos.Where(s => iniciados.Add(s)))
                {
                    Send(script, "Start");
                }
                if (Time.timeScale != 0)
                {
                    foreach (MonoBehaviour script in ativos)
                    {
                        Send(script, "FixedUpdate");
                    }
                }
                foreach (Chamada chamada in chamadas.ToArray())
                {
                    chamada.falta -= FRAME * Time.timeScale;
                    if (chamada.falta < FRAME / 2 && chamadas.Contains(chamada))
                    {
                        chamada.falta += chamada.repete;
                        if (chamada.repete <= 0)
                        {
                            chamadas.Remove(chamada);
                        }
                        Send(chamada.alvo, chamada.metodo);
                    }
                }
                foreach (IEnumerator rotina in rotinas.ToArray())
                {
                    Passo(rotina);
                }
            }
        }

        internal static void Acorda(MonoBehaviour script)
        {
            if (!script.gameObject.activeInHierarchy || !cena.Contains(script.gameObject))
            {
                return;
            }
            if (acordados.Add(script))
            {
                Send(script, "Awake");
            }
            Send(script, "OnEnable");
        }

        // an exception from a script is logged and the loop goes on
        internal static void Send(MonoBehaviour script, string methodName)
        {
            MethodInfo metodo = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                metodo?.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Passo(IEnumerator rotina)
        {
            try
            {
                if (!rotina.MoveNext())
                {
                    rotinas.Remove(rotina);
                }
                else if (!rotinas.Contains(rotina))
                {
                    rotinas.Add(rotina);
                }
            }
            catch (Exception e)
            {
                rotinas.Remove(rotina);
                Debug.Log(e);
            }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
    }

    // kept in a file of the working folder
    public static class PlayerPrefs
    {
        private const string ARQUIVO = "PlayerPrefs.json";

        private static Dictionary<string, string> Le()
        {
            return File.Exists(ARQUIVO) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(ARQUIVO)) : new Dictionary<string, string>();
        }

        public static string GetString(string key)
        {
            return Le().GetValueOrDefault(key, string.Empty);
        }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Le();
            prefs[key] = value;
            File.WriteAllText(ARQUIVO, JsonSerializer.Serialize(prefs));
        }

        public static void DeleteKey(string key)
        {
            Dictionary<string, string> prefs = Le();
            prefs.Remove(key);
            File.WriteAllText(ARQUIVO, JsonSerializer.Serialize(prefs));
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions opcoes = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), opcoes);
        }

        public static T FromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, opcoes);
        }
    }

    // makes the request when created; the scripts read it after isDone
    public class WWW
    {
        private static readonly HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text = string.Empty;
        public string error;
        public bool isDone = true;

        public WWW(string url) : this(url, null, null)
        {
        }

        /// <summary>
        /// The request completes inside the constructor and isDone is always true, whereas Unity's
        /// WWW downloads in the background and starts with isDone false.
        /// </summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage pedido = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    pedido.Content = new ByteArrayContent(postData);
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        pedido.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                HttpResponseMessage resposta = cliente.Send(pedido);
                text = new StreamReader(resposta.Content.ReadAsStream()).ReadToEnd();
                if (!resposta.IsSuccessStatusCode)
                {
                    error = (int)resposta.StatusCode + " " + resposta.ReasonPhrase;
                }
            }
            catch (HttpRequestException)
            {
                error = "couldn't connect to host";
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public class WWWForm
    {
        public Dictionary<string, string> headers = new Dictionary<string, string>();
    }

    // the assets: prefabs that the start registers under their path, out of the scene
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject prefab)
        {
            prefab.Sai();
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            return prefabs.GetValueOrDefault(path);
        }
    }

    public enum TextureFormat
    {
        RGBA32
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;
        public TextureFormat format = TextureFormat.RGBA32;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = string.Empty;
        }

        // reads a PNG's size
        public bool LoadImage(byte[] data)
        {
            // Reads only the size from a PNG header and never decodes pixels; Unity also decodes
            // JPG data, for which this returns false.
            if (data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
            {
                return false;
            }
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        /// <summary>
        /// rect, pivot and pixelsPerUnit are ignored; only the texture is kept.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture };
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> ouvintes = new List<Action<T0>>();

        public void AddListener(Action<T0> call)
        {
            ouvintes.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> ouvinte in ouvintes.ToArray())
            {
                ouvinte(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class InputField : Component
    {
        private string valor = string.Empty;
        public Text textComponent;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get => valor;
            set
            {
                valor = value ?? string.Empty;
                textComponent.text = valor;
                onValueChanged.Invoke(valor);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // no scene is loaded here: the scene asked for is logged
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            // Only logs the name; Unity would replace the current scene's objects with those of
            // the named scene.
            Debug.Log("LoadScene: " + sceneName);
        }
    }
}
