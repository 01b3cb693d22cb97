// Stand-in for Unity's Resources, prefabs and assets (TextAsset, Sprite, Material, Texture2D,
// RenderTexture): written for this project from what its scripts call, not Unity's code. A prefab
// here is JSON: {"name", "active", "components": [{"type", member: value}], "children": [...]}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Object> myAssets = new Dictionary<string, Object>();

        public static Object Load( string path ) => Load( path, typeof( Object ) );

        public static T Load<T>( string path ) where T : Object => Load( path, typeof( T ) ) as T;

        // Assets/Resources/<path>.prefab, .txt or .png; for a component type, that component of the
        // prefab's root.
        internal static Object Load( string path, Type type )
        {
            string file = Path.Combine( "Assets", "Resources", path );
            // The cache is keyed on the path alone, and .prefab is tried before .txt and .png, so
            // when files share a path only the first is ever found, whereas Unity picks the asset
            // of the requested type.
            if( !myAssets.TryGetValue( path, out Object asset ) )
            {
                if( File.Exists( file + ".prefab" ) )
                {
                    asset = Prefabs.Build( JsonDocument.Parse( File.ReadAllText( file + ".prefab" ) ).RootElement, false );
                }
                else if( File.Exists( file + ".txt" ) )
                {
                    asset = new TextAsset( File.ReadAllText( file + ".txt" ) );
                }
                else if( File.Exists( file + ".png" ) )
                {
                    // The PNG is not read, so the Sprite holds no image, unlike Unity's.
                    asset = new Sprite();
                }
                else
                {
                    return null;
                }
                asset.name = Path.GetFileName( path );
                myAssets[ path ] = asset;
            }
            if( asset is GameObject go && typeof( Component ).IsAssignableFrom( type ) )
            {
                return go.GetComponent( type );
            }
            return type.IsInstanceOfType( asset ) ? asset : null;
        }
    }

    internal static class Prefabs
    {
        static Dictionary<string, Type> myTypes;

        /// <summary>
        /// An inert asset, or a live root of the active scene whose members are all set before any
        /// Awake or OnEnable.
        /// </summary>
        internal static GameObject Build( JsonElement json, bool live )
        {
            var members = new List<(object, JsonElement)>();
            Engine.myLoadingAsset = !live;
            GameObject root = Create( json, null, members );
            Engine.myLoadingAsset = false;
            foreach( var (target, values) in members )
            {
                SetMembers( target, values, root );
            }
            if( live )
            {
                root.name += "(Clone)";
                root.SetActive( Active( json ) );
            }
            root.mySource = json;
            return root;
        }

        static bool Active( JsonElement json ) => !json.TryGetProperty( "active", out JsonElement a ) || a.GetBoolean();

        static GameObject Create( JsonElement json, GameObject parent, List<(object, JsonElement)> members )
        {
            GameObject go = new GameObject( json.GetProperty( "name" ).GetString() );
            go.myActiveSelf = parent != null && Active( json );
            if( parent != null )
            {
                Engine.SetParent( go, parent );
            }
            if( json.TryGetProperty( "components", out JsonElement components ) )
            {
                foreach( JsonElement c in components.EnumerateArray() )
                {
                    members.Add( ( go.AddComponent( FindType( c.GetProperty( "type" ).GetString() ) ), c ) );
                }
            }
            if( json.TryGetProperty( "children", out JsonElement children ) )
            {
                foreach( JsonElement child in children.EnumerateArray() )
                {
                    Create( child, go, members );
                }
            }
            return go;
        }

        static Type FindType( string name )
        {
            myTypes ??= AppDomain.CurrentDomain.GetAssemblies().SelectMany( a => a.GetTypes() )
                .Where( t => typeof( Component ).IsAssignableFrom( t ) ).GroupBy( t => t.Name ).ToDictionary( g => g.Key, g => g.First() );
            return myTypes[ name ];
        }

        static void SetMembers( object target, JsonElement values, GameObject root )
        {
            foreach( JsonProperty p in values.EnumerateObject().Where( p => p.Name != "type" ) )
            {
                for( Type t = target.GetType(); ; t = t.BaseType )
                {
                    const BindingFlags FLAGS = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    FieldInfo field = t.GetField( p.Name, FLAGS );
                    PropertyInfo property = t.GetProperty( p.Name, FLAGS );
                    if( field != null )
                    {
                        field.SetValue( target, Value( p.Value, field.FieldType, root ) );
                        break;
                    }
                    if( property != null && property.CanWrite )
                    {
                        property.SetValue( target, Value( p.Value, property.PropertyType, root ) );
                        break;
                    }
                }
            }
        }

        static object Value( JsonElement v, Type type, GameObject root )
        {
            if( type == typeof( string ) )
            {
                return v.GetString();
            }
            if( type == typeof( bool ) )
            {
                return v.GetBoolean();
            }
            if( type.IsEnum )
            {
                return Enum.Parse( type, v.GetString() );
            }
            if( type.IsPrimitive )
            {
                return Convert.ChangeType( v.GetDouble(), type );
            }
            if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) )
            {
                IList list = (IList)Activator.CreateInstance( type );
                foreach( JsonElement item in v.EnumerateArray() )
                {
                    list.Add( Value( item, type.GetGenericArguments()[ 0 ], root ) );
                }
                return list;
            }
            if( typeof( Object ).IsAssignableFrom( type ) && v.ValueKind == JsonValueKind.String )
            {
                // Another object of this prefab by name, or an asset by its Resources path.
                if( type == typeof( GameObject ) || typeof( Component ).IsAssignableFrom( type ) )
                {
                    GameObject go = Engine.Tree( root ).First( o => o.name == v.GetString() );
                    return type == typeof( GameObject ) ? go : go.GetComponent( type );
                }
                return Resources.Load( v.GetString(), type );
            }
            // A struct, a serializable class, or {"name": ...}: a new blank asset.
            object value = Activator.CreateInstance( type );
            SetMembers( value, v, root );
            return value;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset( string text )
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> myOffsets = new Dictionary<string, Vector2>();

        public Material()
        {
            name = "Material";
        }

        public Material( Material source )
        {
            name = source.name + "(Clone)";
            color = source.color;
            myOffsets = new Dictionary<string, Vector2>( source.myOffsets );
        }

        public Color color { get; set; } = Color.white;

        public void SetTextureOffset( string name, Vector2 value ) => myOffsets[ name ] = value;

        public Vector2 GetTextureOffset( string name ) => myOffsets.TryGetValue( name, out Vector2 v ) ? v : Vector2.zero;
    }

    public enum TextureFormat { RGB24 }

    /// <summary>
    /// Pixels are kept as RGBA bytes, bottom row first as in Unity.
    /// </summary>
    public class Texture : Object
    {
        internal byte[] myPixels;

        public int width { get; }

        public int height { get; }

        protected Texture( int width, int height )
        {
            this.width = width;
            this.height = height;
            myPixels = new byte[ width * height * 4 ];
        }
    }

    /// <summary>
    /// No renderer draws into it, so it stays blank.
    /// </summary>
    public class RenderTexture : Texture
    {
        public RenderTexture( int width, int height, int depth ) : base( width, height ) { }

        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Format and mipChain are ignored, and pixels are always four bytes each, whereas Unity's
        /// RGB24 stores three.
        /// </summary>
        public Texture2D( int width, int height, TextureFormat textureFormat, bool mipChain ) : base( width, height ) { }

        public void ReadPixels( Rect source, int destX, int destY )
        {
            // Pixels come only from RenderTexture.active, whereas Unity reads from the screen when
            // none is set.
            RenderTexture from = RenderTexture.active;
            for( int y = 0; y < (int)source.height && y + destY < height; y++ )
            {
                int count = Math.Min( (int)source.width, width - destX ) * 4;
                Array.Copy( from.myPixels, ( ( (int)source.y + y ) * from.width + (int)source.x ) * 4, myPixels, ( ( destY + y ) * width + destX ) * 4, count );
            }
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using MemoryStream png = new MemoryStream();
            StbImageWriteSharp.StbImageWrite.stbi_flip_vertically_on_write( 1 );
            new StbImageWriteSharp.ImageWriter().WritePng( myPixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png );
            return png.ToArray();
        }
    }
}
