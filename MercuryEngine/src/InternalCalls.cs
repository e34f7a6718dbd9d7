/*
 * Declares the native entry points the scripting layer calls. Each one is an extern method whose
 * body the host engine supplies, plus two managed wrappers that turn native object handles back
 * into script objects. Entity passes its ulong ID as the first argument to most of these, and the
 * engine reads or changes its own state under that ID. Results come back in two forms. Plain
 * values and IDs use 0 for "nothing" in the Entity code that reads them. Script instances arrive
 * as IntPtr GCHandles, which ResolveHandle converts. Entity's script search answers with a count
 * and is then read one index at a time through Entity_GetFoundEntity, so those two calls must run
 * in that order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MercuryEngine
{
    /// <summary>
    /// Internal and static, so code outside this assembly reaches the engine only through wrappers
    /// such as Entity. The host binds each InternalCall method by name, and the native function
    /// must agree with the parameter list declared here. Renaming a method, reordering its
    /// parameters or changing a parameter type breaks that binding unless the native registration
    /// changes with it.
    /// </summary>
    internal static class InternalCalls
    {
        /// <summary>
        /// Animator parameters and states are looked up by string name on every call. Nothing in
        /// these declarations resolves a name ahead of time, so each read or write sends the string
        /// across.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool AnimatorComponent_GetBool(ulong entityID, string name);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float AnimatorComponent_GetFloat(ulong entityID, string name);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AnimatorComponent_Play(ulong entityID, string stateName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AnimatorComponent_SetBool(ulong entityID, string name, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AnimatorComponent_SetFloat(ulong entityID, string name, float value);

        /// <summary>
        /// Takes only a name, with no value argument, unlike SetBool and SetFloat. The value side
        /// of a trigger is left entirely to the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AnimatorComponent_SetTrigger(ulong entityID, string name);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Application_Exit();

        /// <summary>
        /// Asset calls identify an asset by a ulong handle. Entity uses 0 to mean "no asset" when
        /// it packs asset fields, so a 0 read from such a field has no asset behind it on the
        /// managed side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool AssetManager_IsLoaded(ulong handle);

        /// <summary>
        /// The bool result is the only failure signal this signature offers, so a caller that
        /// discards it cannot tell a failed load from a good one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool AssetManager_Load(ulong handle);

        /// <summary>
        /// Returns an unsigned count. In C#'s default unchecked arithmetic, subtracting a larger
        /// reading from a smaller one wraps to a huge value instead of going negative, so compare
        /// two readings before subtracting them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern uint AssetManager_LoadedCount();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool AssetManager_UnloadAsset(ulong handle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern uint AssetManager_UnloadUnreferenced();

        /// <summary>
        /// Returns the whole file as one managed string, so the entire contents are held in memory
        /// at once. There is no streaming or partial-read form among these declarations.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string Assets_ReadTextFile(string assetRelativePath);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int AsyncAssetLoader_Pending();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float AsyncAssetLoader_Progress();

        /// <summary>
        /// Returns nothing, so a request gives no ticket to follow. Pending and Progress take no
        /// handle at all, which means they can only describe the loader as a whole, not any one
        /// requested asset.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AsyncAssetLoader_Request(ulong handle);

        /// <summary>
        /// Modes and similar settings cross the boundary as plain ints. Any managed enum that names
        /// them is mapped outside these declarations, so the numbers on both sides must agree
        /// exactly. The same applies to the other int-coded getters and setters such as projection
        /// type, render mode and body type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Audio_GetOutputMode();

        /// <summary>
        /// Mixer parameters and snapshots are addressed by string name, like animator parameters. A
        /// name the engine does not recognise produces no error through these void signatures.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Audio_SetMixerParameter(string name, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Audio_SetOutputMode(int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Audio_SetSnapshot(string name);

        /// <summary>
        /// An audio clip is exchanged as a ulong handle in both directions, the same shape the
        /// asset calls use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong AudioSourceComponent_GetClip(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool AudioSourceComponent_GetLoop(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool AudioSourceComponent_GetMute(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float AudioSourceComponent_GetPitch(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float AudioSourceComponent_GetVolume(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool AudioSourceComponent_IsPlaying(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_Pause(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_Play(ulong entityID);

        /// <summary>
        /// Takes its own clip handle and a volume scale alongside the entity. This is separate from
        /// the clip assigned through SetClip, so a caller can pass a clip other than the one the
        /// component holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_PlayOneShot(ulong entityID, ulong clip, float volumeScale);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_SetClip(ulong entityID, ulong value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_SetLoop(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_SetMute(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_SetPitch(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_SetVolume(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_Stop(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void AudioSourceComponent_UnPause(ulong entityID);

        /// <summary>
        /// Collider material values such as density, friction and restitution are each read and
        /// written by their own call. Changing several of them costs one crossing per value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float BoxCollider2DComponent_GetDensity(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float BoxCollider2DComponent_GetFriction(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool BoxCollider2DComponent_GetIsTrigger(ulong entityID);

        /// <summary>
        /// A getter that takes its result by ref instead of out. C# therefore requires the caller
        /// to assign the Vector2 before the call, even though the engine is the one filling it.
        /// Something like new Vector2() or default works.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_GetOffset(ulong entityID, ref Vector2 offset);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float BoxCollider2DComponent_GetRestitution(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float BoxCollider2DComponent_GetRestitutionThreshold(ulong entityID);

        /// <summary>
        /// Same ref-for-output shape as GetOffset, so the size variable must also be assigned
        /// before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_GetSize(ulong entityID, ref Vector2 size);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_SetDensity(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_SetFriction(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_SetIsTrigger(ulong entityID, bool value);

        /// <summary>
        /// The setters pass the vector by ref. A ref argument must be an assignable variable, not a
        /// property or an expression, so a caller holding the value in a property has to copy it
        /// into a local first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_SetOffset(ulong entityID, ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_SetRestitution(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_SetRestitutionThreshold(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void BoxCollider2DComponent_SetSize(ulong entityID, ref Vector2 value);

        /// <summary>
        /// The culling mask is a uint bit set, while the Physics queries take layerMask as an int.
        /// Moving a mask between them needs an explicit cast, which in unchecked context keeps the
        /// same 32 bits: for example, uint 0xFFFFFFFF becomes int -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern uint CameraComponent_GetCullingMask(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool CameraComponent_GetFixedAspectRatio(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CameraComponent_GetOrthographicFar(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CameraComponent_GetOrthographicNear(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CameraComponent_GetOrthographicSize(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CameraComponent_GetPerspectiveFar(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CameraComponent_GetPerspectiveFOV(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CameraComponent_GetPerspectiveNear(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool CameraComponent_GetPrimary(ulong entityID);

        /// <summary>
        /// Projection type is an int code. The matching setter takes the same int, so any enum
        /// mapping applies in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int CameraComponent_GetProjectionType(ulong entityID);

        /// <summary>
        /// The render target is another ulong asset handle rather than an object reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong CameraComponent_GetTargetTexture(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetCullingMask(ulong entityID, uint value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetFixedAspectRatio(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetOrthographicFar(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetOrthographicNear(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetOrthographicSize(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetPerspectiveFar(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetPerspectiveFOV(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetPerspectiveNear(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetPrimary(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetProjectionType(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CameraComponent_SetTargetTexture(ulong entityID, ulong value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CanvasComponent_GetMatchWidthOrHeight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CanvasComponent_GetPlaneDistance(ulong entityID);

        /// <summary>
        /// Unlike the box and circle collider getters, this one uses out. The caller may pass an
        /// unassigned Vector2 here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_GetReferenceResolution(ulong entityID, out Vector2 size);

        /// <summary>
        /// Render mode, scale mode and sort order are all plain ints. Only sort order is a
        /// count-like value; the other two are codes whose meanings live outside these
        /// declarations.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int CanvasComponent_GetRenderMode(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CanvasComponent_GetScaleFactor(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int CanvasComponent_GetScaleMode(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int CanvasComponent_GetSortOrder(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_SetMatchWidthOrHeight(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_SetPlaneDistance(ulong entityID, float value);

        /// <summary>
        /// The setter pairs with the out getter above but takes ref, so the value must live in a
        /// variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_SetReferenceResolution(ulong entityID, ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_SetRenderMode(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_SetScaleFactor(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_SetScaleMode(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CanvasComponent_SetSortOrder(ulong entityID, int value);

        /// <summary>
        /// Velocity is read through out and written through ref, the same split most vector getters
        /// and setters here use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CharacterController3DComponent_GetVelocity(ulong entityID, out Vector3 velocity);

        /// <summary>
        /// The only query on the character controller besides velocity. It returns a bool straight
        /// back with no out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool CharacterController3DComponent_IsGrounded(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CharacterController3DComponent_SetVelocity(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CircleCollider2DComponent_GetDensity(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CircleCollider2DComponent_GetFriction(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool CircleCollider2DComponent_GetIsTrigger(ulong entityID);

        /// <summary>
        /// Another ref-for-output getter, like the box collider's offset. The caller must assign
        /// the Vector2 first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_GetOffset(ulong entityID, ref Vector2 offset);

        /// <summary>
        /// Radius is a single float. The circle collider has no size vector, unlike the box
        /// collider.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CircleCollider2DComponent_GetRadius(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CircleCollider2DComponent_GetRestitution(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CircleCollider2DComponent_GetRestitutionThreshold(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_SetDensity(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_SetFriction(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_SetIsTrigger(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_SetOffset(ulong entityID, ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_SetRadius(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_SetRestitution(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleCollider2DComponent_SetRestitutionThreshold(ulong entityID, float value);

        /// <summary>
        /// Color comes back through out. The matching setter takes the Color by ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleComponent_GetColor(ulong entityID, out Color color);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CircleComponent_GetFade(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float CircleComponent_GetThickness(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleComponent_SetColor(ulong entityID, ref Color value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleComponent_SetFade(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void CircleComponent_SetThickness(ulong entityID, float value);

        /// <summary>
        /// The component is named by its System.Type rather than by a string. The host therefore
        /// has to map managed types to its own components, and enable state is kept per component
        /// type on an entity, not per entity.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Component_GetEnabled(ulong entityID, Type value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Component_SetEnabled(ulong entityID, Type componentType, bool value);

        /// <summary>
        /// Each console call takes one finished string, so any formatting or concatenation must be
        /// done before the call. The three calls differ only in severity.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Console_Error(string message);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Console_Log(string message);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Console_Warn(string message);

        /// <summary>
        /// Lock mode is an int code, and visibility is a separate bool getter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Cursor_GetLockMode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Cursor_GetVisible();

        /// <summary>
        /// Lock mode and visibility are set together in one call. To change only one of them, read
        /// the other first with Cursor_GetLockMode or Cursor_GetVisible and pass it back unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Cursor_SetState(int lockMode, bool visible);

        /// <summary>
        /// Start, end and color are all passed by ref, so each must be a variable. Duration is the
        /// only by-value argument. No entity ID is taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Debug_DrawLine(ref Vector3 start, ref Vector3 end, ref Color color, float duration);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool DirectionalLightComponent_GetCastShadows(ulong entityID);

        /// <summary>
        /// Light colors travel as a Vector3 for directional, point and spot lights alike. That
        /// gives them three components and no alpha, unlike the Color used by sprites, text and UI
        /// images.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void DirectionalLightComponent_GetColor(ulong entityID, out Vector3 color);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float DirectionalLightComponent_GetIntensity(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void DirectionalLightComponent_SetCastShadows(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void DirectionalLightComponent_SetColor(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void DirectionalLightComponent_SetIntensity(ulong entityID, float value);

        /// <summary>
        /// Entity.AddComponent passes typeof(T) and then builds a new T wrapper. Because this call
        /// returns nothing, that wrapper is created whether or not the engine actually added a
        /// component.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_AddComponent(ulong entityID, Type componentType);

        /// <summary>
        /// Entity.GetChild calls this before each Entity_GetChild to keep the index in range.
        /// Walking the children that way costs two crossings per child.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Entity_ChildCount(ulong entityID);

        /// <summary>
        /// Entity.Create turns a returned 0 into null, so 0 is the only failure signal this call
        /// gives.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Entity_Create(string name);

        /// <summary>
        /// After this call, Entity.Destroy leaves its own ID unchanged. The wrapper still equals
        /// other wrappers for that ID and still converts to true, so Exists, which calls
        /// Entity_Exists, is the managed way to ask the engine about it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_Destroy(ulong entityID);

        /// <summary>
        /// Entity.Exists checks for ID 0 first and returns false without calling here, so 0 never
        /// reaches this function from that property.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Entity_Exists(ulong entityID);

        /// <summary>
        /// First half of a two-step search. It takes the script's full type name and returns a
        /// count. Entity then calls Entity_GetFoundEntity for each index from 0 up to that count.
        /// Nothing in the signatures ties those reads to a particular search, so another search
        /// must not be started between the count and the last read.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Entity_FindEntitiesWithScript(string scriptTypeName);

        /// <summary>
        /// Entity.FindEntityByName turns a 0 result into null. When several entities share a name,
        /// the signature can still return only one ID, and which one is decided by the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Entity_FindEntityByName(string name);

        /// <summary>
        /// Two separate active flags are read by their own calls. SetActive writes a single bool,
        /// which Entity exposes as the self flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Entity_GetActiveInHierarchy(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Entity_GetActiveSelf(ulong entityID);

        /// <summary>
        /// Entity calls this only with 0 &lt;= index &lt; Entity_ChildCount. It still treats a
        /// returned 0 as no child and returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Entity_GetChild(ulong entityID, int index);

        /// <summary>
        /// Takes only an index, with no search handle, so it reads whatever the latest
        /// Entity_FindEntitiesWithScript left behind. FindEntitiesWithScript skips any 0 it
        /// returns, which is why its result can be shorter than the count.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Entity_GetFoundEntity(int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Entity_GetLayer(ulong entityID);

        /// <summary>
        /// Name and tag are plain strings in both directions. Entity's Name and Tag properties pass
        /// them through with no checks or caching.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string Entity_GetName(ulong entityID);

        /// <summary>
        /// 0 means no parent, and Entity.Parent returns null for it. Entity's setter sends 0 to
        /// Entity_SetParent when given null, so 0 works as "no parent" in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Entity_GetParent(ulong entityID);

        /// <summary>
        /// Returns a GCHandle as an IntPtr instead of the object itself. Entity_GetScriptInstance
        /// further down resolves it. Entity.As passes typeof(T).ToString() as scriptTypeName, which
        /// includes the namespace and, for generic types, the type arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern IntPtr Entity_GetScriptInstanceHandle(ulong entityID, string scriptTypeName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string Entity_GetTag(ulong entityID);

        /// <summary>
        /// Entity.GetComponent calls this first and returns null when it is false. Every
        /// GetComponent call, including the ones behind Translation, Scale and LookAt, costs this
        /// crossing before the wrapper is built.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Entity_HasComponent(ulong entityID, Type componentType);

        /// <summary>
        /// One signature carries every payload kind. argType selects which of intValue, floatValue
        /// or stringValue is meant, and Entity fills the unused ones with 0, 0f and null. A bool
        /// travels as intValue 1 or 0 under its own argType of 4, so SendMessage(m, true) arrives
        /// as (id, m, 4, 1, 0f, null).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_SendMessage(ulong entityID, string method, int argType, int intValue, float floatValue, string stringValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_SetActive(ulong entityID, bool active);

        /// <summary>
        /// Entity.DontDestroyOnLoad only ever passes true here, and only after checking that the
        /// entity reference is not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_SetDontDestroyOnLoad(ulong entityID, bool value);

        /// <summary>
        /// Layer is a plain int, both read and written. No range check appears on the managed side
        /// before it is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_SetLayer(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_SetName(ulong entityID, string value);

        /// <summary>
        /// A parentID of 0 is what Entity sends when the new parent is null.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_SetParent(ulong entityID, ulong parentID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Entity_SetTag(ulong entityID, string value);

        /// <summary>
        /// Like the script-instance lookup, this returns a GCHandle that Entity_SpawnAs turns into
        /// the object. Entity.SpawnAs then casts it with as, so an object of another type yields
        /// null rather than an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern IntPtr Entity_SpawnAsHandle(string scriptTypeName);

        /// <summary>
        /// The any-key checks take no key code and report across all keys in one bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_AnyKey();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_AnyKeyDown();

        /// <summary>
        /// Gamepad index and axis are plain ints, and nothing here checks their range.
        /// Input_IsGamepadConnected takes the same index, so it can be called before reading axes
        /// or buttons.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float Input_GetGamepadAxis(int index, int axis);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_GetGamepadButton(int index, int button);

        /// <summary>
        /// Mouse delta, position and scroll come back as Vector2 values returned directly, with no
        /// out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 Input_GetMouseDelta();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 Input_GetMousePosition();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 Input_GetMouseScroll();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_IsGamepadConnected(int index);

        /// <summary>
        /// Key-down and key-up report through an out bool, while pressed and released return the
        /// bool directly. The two pairs are called in different ways even though all four answer
        /// yes or no.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Input_IsKeyDown(int keycode, out bool isKeyDown);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_IsKeyPressed(int keycode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_IsKeyReleased(int keycode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Input_IsKeyUp(int keycode, out bool isKeyUp);

        /// <summary>
        /// Mouse buttons are int codes with down, pressed and released variants. All three return
        /// the bool directly, unlike the key-down and key-up calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_IsMouseButtonDown(int button);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_IsMouseButtonPressed(int button);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Input_IsMouseButtonReleased(int button);

        /// <summary>
        /// Converts a layer index to a name; NameToLayer goes the other way. What either returns
        /// for an unknown value is decided by the engine.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string LayerMask_LayerToName(int layer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int LayerMask_NameToLayer(string layerName);

        /// <summary>
        /// Line renderer colors go by value in both directions. Sprite, text and UI image colors
        /// use out to read and ref to write.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Color LineRendererComponent_GetEndColor(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool LineRendererComponent_GetLoop(ulong entityID);

        /// <summary>
        /// Points are read one index at a time. GetPositionCount gives the bound, and this
        /// signature has no way to report an index outside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector3 LineRendererComponent_GetPosition(ulong entityID, int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int LineRendererComponent_GetPositionCount(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Color LineRendererComponent_GetStartColor(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool LineRendererComponent_GetUseWorldSpace(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 LineRendererComponent_GetWidths(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void LineRendererComponent_SetEndColor(ulong entityID, Color value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void LineRendererComponent_SetLoop(ulong entityID, bool value);

        /// <summary>
        /// Sends one point per call, taking both index and position by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void LineRendererComponent_SetPosition(ulong entityID, int index, Vector3 position);

        /// <summary>
        /// Sends a whole Vector3 array in one crossing, so setting many points this way avoids one
        /// call per point through SetPosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void LineRendererComponent_SetPositions(ulong entityID, Vector3[] value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void LineRendererComponent_SetStartColor(ulong entityID, Color value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void LineRendererComponent_SetUseWorldSpace(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void LineRendererComponent_SetWidths(ulong entityID, Vector2 w);

        /// <summary>
        /// The language is a string in both directions. No list of valid values is declared here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string Localization_GetLanguage();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Localization_SetLanguage(string value);

        /// <summary>
        /// Builds a mesh from parallel managed arrays and returns a ulong handle that Mesh_Update
        /// and Mesh_Destroy take back. No separate element counts are passed, so the lengths come
        /// only from the arrays themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Mesh_Create(Vector3[] positions, Vector3[] normals, Vector2[] uvs, Vector3[] tangents, uint[] indices, bool generateLightmapUVs);

        /// <summary>
        /// The bool result is the only sign of whether the handle was destroyed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Mesh_Destroy(ulong handle);

        /// <summary>
        /// Takes the same array set and flag as Mesh_Create, plus the handle Mesh_Create returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Mesh_Update(ulong handle, Vector3[] positions, Vector3[] normals, Vector2[] uvs, Vector3[] tangents, uint[] indices, bool generateLightmapUVs);

        /// <summary>
        /// Takes an asset handle and a name and returns a ulong, the same result shape as
        /// Entity_Create and Prefab_Instantiate.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong MeshAsset_Instantiate(ulong handle, string name);

        /// <summary>
        /// The mesh is a ulong handle; the submesh index beside it is a plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong MeshComponent_GetMesh(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int MeshComponent_GetSubmeshIndex(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void MeshComponent_SetMesh(ulong entityID, ulong value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void MeshComponent_SetSubmeshIndex(ulong entityID, int value);

        /// <summary>
        /// Returns an int and no path data. Path corners come back one at a time through
        /// NavMesh_GetPathCorner, whose only parameter is an index, so those reads refer to the
        /// most recent calculation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int NavMesh_CalculatePath(ref Vector3 start, ref Vector3 end);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector3 NavMesh_GetPathCorner(int index);

        /// <summary>
        /// Returns whether a point was found. point is an out value and should be read only when
        /// the result is true, since nothing in the signature says what it holds otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool NavMesh_SamplePosition(ref Vector3 pos, float maxDistance, out Vector3 point);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float NavMeshAgentComponent_GetRemainingDistance(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void NavMeshAgentComponent_GetVelocity(ulong entityID, out Vector3 velocity);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool NavMeshAgentComponent_HasPath(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool NavMeshAgentComponent_IsStopped(ulong entityID);

        /// <summary>
        /// The destination goes by ref, so it must be a variable. Stopping and speed are separate
        /// calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void NavMeshAgentComponent_SetDestination(ulong entityID, ref Vector3 target);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void NavMeshAgentComponent_SetSpeed(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void NavMeshAgentComponent_SetStopped(ulong entityID, bool value);

        /// <summary>
        /// Takes the target position by ref, like SetDestination.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void NavMeshAgentComponent_Warp(ulong entityID, ref Vector3 position);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void ParticleSystemComponent_Clear(ulong entityID);

        /// <summary>
        /// The particle count is a plain int. Emit, Play, Pause, Stop and Clear each need a
        /// separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void ParticleSystemComponent_Emit(ulong entityID, int count);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int ParticleSystemComponent_GetParticleCount(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool ParticleSystemComponent_IsPaused(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool ParticleSystemComponent_IsPlaying(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void ParticleSystemComponent_Pause(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void ParticleSystemComponent_Play(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void ParticleSystemComponent_Stop(ulong entityID);

        /// <summary>
        /// Returns only a bool. Physics_OverlapSphere takes the same arguments and returns a count
        /// instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Physics_CheckSphere(ref Vector3 center, float radius, int layerMask);

        /// <summary>
        /// Takes only an index, so it reads whatever the latest overlap query left in the engine.
        /// Call it only with indices below the count that query returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Physics_GetOverlap(int index);

        /// <summary>
        /// The RaycastHit struct is copied out by value across the native boundary, so its managed
        /// field layout must match what the engine writes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern RaycastHit Physics_GetRayHit(int index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Physics_OverlapSphere(ref Vector3 center, float radius, int layerMask);

        /// <summary>
        /// hit is an out struct and should be used only when the bool result is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Physics_Raycast(ref Vector3 origin, ref Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit);

        /// <summary>
        /// Returns only an int, and no hit data comes back through this signature.
        /// Physics_GetRayHit is the declared index reader that returns a RaycastHit.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Physics_RaycastAll(ref Vector3 origin, ref Vector3 direction, float maxDistance, int layerMask);

        /// <summary>
        /// The argument order differs from Physics_Raycast. radius sits between origin and
        /// direction, so a call adapted from Raycast has to insert it in that position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Physics_SphereCast(ref Vector3 origin, float radius, ref Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit);

        /// <summary>
        /// Gravity is read as a Vector2 returned by value and written through ref by
        /// Physics2D_SetGravity.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 Physics2D_GetGravity();

        /// <summary>
        /// The 2D counterpart of Physics_GetOverlap. It also takes only an index and reads the
        /// latest 2D overlap result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Physics2D_GetOverlap(int index);

        /// <summary>
        /// The 2D queries take a hitTriggers flag that the 3D queries do not.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Physics2D_OverlapCircle(ref Vector2 point, float radius, int layerMask, bool hitTriggers);

        /// <summary>
        /// The 2D raycast takes a distance and a hitTriggers flag, and returns its hit through out
        /// as a RaycastHit2D.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Physics2D_Raycast(ref Vector2 origin, ref Vector2 direction, float distance, int layerMask, bool hitTriggers, out RaycastHit2D hit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Physics2D_SetGravity(ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool PointLightComponent_GetCastShadows(ulong entityID);

        /// <summary>
        /// Point light color is an out Vector3, the same as the directional light.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void PointLightComponent_GetColor(ulong entityID, out Vector3 v);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float PointLightComponent_GetIntensity(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float PointLightComponent_GetRange(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void PointLightComponent_SetCastShadows(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void PointLightComponent_SetColor(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void PointLightComponent_SetIntensity(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void PointLightComponent_SetRange(ulong entityID, float value);

        /// <summary>
        /// Returns a ulong from a prefab asset handle, the same result shape as Entity_Create.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong Prefab_Instantiate(ulong handle);

        /// <summary>
        /// RectTransform mixes calling conventions within one component. Anchored position and size
        /// delta use out to read and ref to write. Anchors and pivot are returned and set by value.
        /// Rect size has a getter only.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_GetAnchoredPosition(ulong entityID, out Vector2 v);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 RectTransformComponent_GetAnchorMax(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 RectTransformComponent_GetAnchorMin(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 RectTransformComponent_GetPivot(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 RectTransformComponent_GetRectSize(ulong entityID);

        /// <summary>
        /// Rect rotation is a single float, unlike the Vector3 rotation of the 3D transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float RectTransformComponent_GetRotation(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_GetSizeDelta(ulong entityID, out Vector2 v);

        /// <summary>
        /// Visibility is a plain bool with a matching setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool RectTransformComponent_GetVisible(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_SetAnchoredPosition(ulong entityID, ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_SetAnchorMax(ulong entityID, Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_SetAnchorMin(ulong entityID, Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_SetPivot(ulong entityID, Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_SetRotation(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_SetSizeDelta(ulong entityID, ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void RectTransformComponent_SetVisible(ulong entityID, bool value);

        /// <summary>
        /// Force and world point go by ref, and wake is passed through on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_ApplyForce(ulong entityID, ref Vector2 force, ref Vector2 worldPoint, bool wake);

        /// <summary>
        /// Like ApplyForce but without a point argument; the wake flag is still passed on each
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_ApplyForceAtCenter(ulong entityID, ref Vector2 force, bool wake);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_ApplyLinearImpulse(ulong entityID, ref Vector2 impulse, ref Vector2 point, bool wake);

        /// <summary>
        /// torque is a double, while the other scalar values in the Rigidbody2D calls are float. A
        /// float argument widens implicitly, so callers compile either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_ApplyTorque(ulong entityID, double torque, bool wake);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float Rigidbody2DComponent_GetAngularVelocity(ulong entityID);

        /// <summary>
        /// Body type is an int code, and the 3D rigidbody uses the same int shape for its own body
        /// type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Rigidbody2DComponent_GetBodyType(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Rigidbody2DComponent_GetFixedRotation(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float Rigidbody2DComponent_GetGravityScale(ulong entityID);

        /// <summary>
        /// Position is returned by value, while velocity just below comes through out. The two
        /// getters are called differently.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector2 Rigidbody2DComponent_GetPosition(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_GetVelocity(ulong entityID, out Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_SetAngularVelocity(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_SetBodyType(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_SetFixedRotation(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_SetGravityScale(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_SetPosition(ulong entityID, ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody2DComponent_SetVelocity(ulong entityID, ref Vector2 value);

        /// <summary>
        /// The 3D force and impulse calls take no wake flag, unlike the 2D ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_AddForce(ulong entityID, ref Vector3 force);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_AddImpulse(ulong entityID, ref Vector3 impulse);

        /// <summary>
        /// Angular velocity is a Vector3 through out here, but a single float on the 2D rigidbody.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_GetAngularVelocity(ulong entityID, out Vector3 v);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Rigidbody3DComponent_GetBodyType(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool Rigidbody3DComponent_GetFixedRotation(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float Rigidbody3DComponent_GetGravityScale(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_GetVelocity(ulong entityID, out Vector3 v);

        /// <summary>
        /// Takes the target position by ref; nothing is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_MovePosition(ulong entityID, ref Vector3 position);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_SetAngularVelocity(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_SetBodyType(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_SetFixedRotation(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_SetGravityScale(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void Rigidbody3DComponent_SetVelocity(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string SceneManager_GetActiveSceneName();

        /// <summary>
        /// Returns nothing, so the call gives no handle or progress value to wait on. The active
        /// scene's name is read with its own call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SceneManager_LoadSceneAsync(string path);

        /// <summary>
        /// Screen size is read as two separate ints, so width and height come from two separate
        /// calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Screen_GetHeight();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int Screen_GetWidth();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool SpotLightComponent_GetCastShadows(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpotLightComponent_GetColor(ulong entityID, out Vector3 v);

        /// <summary>
        /// Spot light angles, range and intensity are separate float calls, each with a matching
        /// setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float SpotLightComponent_GetInnerAngle(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float SpotLightComponent_GetIntensity(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float SpotLightComponent_GetOuterAngle(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float SpotLightComponent_GetRange(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpotLightComponent_SetCastShadows(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpotLightComponent_SetColor(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpotLightComponent_SetInnerAngle(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpotLightComponent_SetIntensity(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpotLightComponent_SetOuterAngle(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpotLightComponent_SetRange(ulong entityID, float value);

        /// <summary>
        /// The sprite sheet is described by rows, columns, frame count and start frame as separate
        /// ints, each with its own setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int SpriteAnimationComponent_GetColumns(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float SpriteAnimationComponent_GetFPS(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int SpriteAnimationComponent_GetFrameCount(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool SpriteAnimationComponent_GetLoop(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool SpriteAnimationComponent_GetPlaying(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int SpriteAnimationComponent_GetRows(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int SpriteAnimationComponent_GetStartFrame(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float SpriteAnimationComponent_GetTime(ulong entityID);

        /// <summary>
        /// Takes nothing beyond the entity ID. Playing state is a separate bool setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_Restart(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_SetColumns(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_SetFPS(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_SetFrameCount(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_SetLoop(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_SetPlaying(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_SetRows(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteAnimationComponent_SetStartFrame(ulong entityID, int value);

        /// <summary>
        /// Sprite color comes through out and is written through ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteComponent_GetColor(ulong entityID, out Color c);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int SpriteComponent_GetSortingOrder(ulong entityID);

        /// <summary>
        /// The texture is a ulong handle, read and written like the audio clip.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong SpriteComponent_GetTexture(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float SpriteComponent_GetTilingFactor(ulong entityID);

        /// <summary>
        /// The UV rectangle is a Vector4 returned by value but written through ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector4 SpriteComponent_GetUVRect(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteComponent_SetColor(ulong entityID, ref Color value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteComponent_SetSortingOrder(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteComponent_SetTexture(ulong entityID, ulong value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteComponent_SetTilingFactor(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void SpriteComponent_SetUVRect(ulong entityID, ref Vector4 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_GetColor(ulong entityID, out Color color);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float TextComponent_GetExtraLineSpacing(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float TextComponent_GetKerning(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float TextComponent_GetMaxWidth(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool TextComponent_GetRichText(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float TextComponent_GetScaling(ulong entityID);

        /// <summary>
        /// The text content crosses as a managed string in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string TextComponent_GetText(ulong entityID);

        /// <summary>
        /// The anchor is an int code, like the UI text anchor.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int TextComponent_GetTextAnchor(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetColor(ulong entityID, ref Color value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetExtraLineSpacing(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetKerning(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetMaxWidth(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetRichText(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetScaling(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetText(ulong entityID, string value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TextComponent_SetTextAnchor(ulong entityID, int value);

        /// <summary>
        /// Clears every tile in one call, with no coordinates.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TilemapComponent_Clear(ulong entityID);

        /// <summary>
        /// Cells are addressed by integer x and y, and the result is an int for that cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int TilemapComponent_GetTile(ulong entityID, int x, int y);

        /// <summary>
        /// Writes an int palette index into the cell at x, y.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TilemapComponent_SetTile(ulong entityID, int x, int y, int paletteIndex);

        /// <summary>
        /// Frame delta and fixed delta are separate calls that take no arguments and return floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float Time_GetDeltaTime();

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float Time_GetFixedDeltaTime();

        /// <summary>
        /// Rotation is exposed in two forms. A Vector3 form goes through GetRotation/SetRotation
        /// with out and ref. Quaternion forms for local and world space are returned and set by
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Quaternion TransformComponent_GetLocalRotationQuat(ulong entityID);

        /// <summary>
        /// Lossy scale has a getter only and is returned by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector3 TransformComponent_GetLossyScale(ulong entityID);

        /// <summary>
        /// The Vector3 rotation getter uses out; its setter takes ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_GetRotation(ulong entityID, out Vector3 rotation);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_GetScale(ulong entityID, out Vector3 scale);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_GetTranslation(ulong entityID, out Vector3 translation);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Quaternion TransformComponent_GetWorldRotationQuat(ulong entityID);

        /// <summary>
        /// World translation is returned by value and set by value, while local translation uses
        /// out and ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector3 TransformComponent_GetWorldTranslation(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_SetLocalRotationQuat(ulong entityID, Quaternion value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_SetRotation(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_SetScale(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_SetTranslation(ulong entityID, ref Vector3 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_SetWorldRotationQuat(ulong entityID, Quaternion value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void TransformComponent_SetWorldTranslation(ulong entityID, Vector3 value);

        /// <summary>
        /// Two bool flags select the mode, so one native function serves four combinations.
        /// Swapping the isPoint and inverse arguments still compiles but selects a different mode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Vector3 TransformComponent_TransformVector(ulong entityID, Vector3 vector, bool isPoint, bool inverse);

        /// <summary>
        /// A listener names a target entity by ID and a method by string, the same addressing
        /// SendMessage uses. Nothing in these declarations checks that the method exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIButtonComponent_AddListener(ulong entityID, ulong targetID, string method);

        /// <summary>
        /// Extends the SendMessage argument layout with an entityValue slot, so an entity ID can be
        /// bound as the argument. The argType codes Entity uses for SendMessage cover only the int,
        /// float, string and bool slots and have no code for entityValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIButtonComponent_AddListenerWithArg(ulong entityID, ulong targetID, string method, int argType, int intValue, float floatValue, string stringValue, ulong entityValue);

        /// <summary>
        /// Removes listeners in one call. GetListenerCount is the only way to read back how many
        /// are attached.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIButtonComponent_ClearListeners(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UIButtonComponent_GetListenerCount(ulong entityID);

        /// <summary>
        /// Horizontal and vertical fit are separate int codes, each with its own setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UIContentSizeFitterComponent_GetHorizontalFit(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UIContentSizeFitterComponent_GetVerticalFit(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIContentSizeFitterComponent_SetHorizontalFit(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIContentSizeFitterComponent_SetVerticalFit(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UIDropdownComponent_GetExpanded(ulong entityID);

        /// <summary>
        /// All options travel as one string in both directions, so the way options are joined must
        /// match the native side exactly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string UIDropdownComponent_GetOptions(ulong entityID);

        /// <summary>
        /// The selected value is an int, read and written on its own, separately from the options
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UIDropdownComponent_GetValue(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIDropdownComponent_SetExpanded(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIDropdownComponent_SetOptions(ulong entityID, string options);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIDropdownComponent_SetValue(ulong entityID, int value);

        /// <summary>
        /// UI image color comes through out and is written through ref, like the sprite color.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIImageComponent_GetColor(ulong entityID, out Color c);

        /// <summary>
        /// Fill amount is a plain float with no range check here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIImageComponent_GetFillAmount(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong UIImageComponent_GetTexture(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIImageComponent_SetColor(ulong entityID, ref Color value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIImageComponent_SetFillAmount(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIImageComponent_SetTexture(ulong entityID, ulong value);

        /// <summary>
        /// The character limit is an int. The focus and password flags are separate bools.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UIInputFieldComponent_GetCharacterLimit(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UIInputFieldComponent_GetIsFocused(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UIInputFieldComponent_GetIsPassword(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string UIInputFieldComponent_GetPlaceholder(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string UIInputFieldComponent_GetText(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIInputFieldComponent_SetCharacterLimit(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIInputFieldComponent_SetIsFocused(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIInputFieldComponent_SetIsPassword(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIInputFieldComponent_SetPlaceholder(ulong entityID, string value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIInputFieldComponent_SetText(ulong entityID, string value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UIInteractableComponent_GetInteractable(ulong entityID);

        /// <summary>
        /// The int picks an interaction state. The getter returns a Color by value, and the setter
        /// takes the state and the Color by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern Color UIInteractableComponent_GetStateColor(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIInteractableComponent_SetInteractable(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIInteractableComponent_SetStateColor(ulong entityID, int state, Color color);

        /// <summary>
        /// Each layout size is read and written by its own float call, so setting all of them costs
        /// one crossing per value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutElementComponent_GetFlexibleHeight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutElementComponent_GetFlexibleWidth(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UILayoutElementComponent_GetIgnoreLayout(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutElementComponent_GetMinHeight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutElementComponent_GetMinWidth(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutElementComponent_GetPreferredHeight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutElementComponent_GetPreferredWidth(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutElementComponent_SetFlexibleHeight(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutElementComponent_SetFlexibleWidth(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutElementComponent_SetIgnoreLayout(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutElementComponent_SetMinHeight(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutElementComponent_SetMinWidth(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutElementComponent_SetPreferredHeight(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutElementComponent_SetPreferredWidth(ulong entityID, float value);

        /// <summary>
        /// Cell size comes through out and is written through ref. The other layout group values
        /// are plain ints, bools and floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_GetCellSize(ulong entityID, out Vector2 v);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UILayoutGroupComponent_GetChildAlignment(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UILayoutGroupComponent_GetChildForceExpandHeight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UILayoutGroupComponent_GetChildForceExpandWidth(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UILayoutGroupComponent_GetControlChildHeight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UILayoutGroupComponent_GetControlChildWidth(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UILayoutGroupComponent_GetGridColumns(ulong entityID);

        /// <summary>
        /// Layout type and child alignment are int codes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UILayoutGroupComponent_GetLayoutType(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutGroupComponent_GetPaddingBottom(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutGroupComponent_GetPaddingLeft(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutGroupComponent_GetPaddingRight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutGroupComponent_GetPaddingTop(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutGroupComponent_GetSpacing(ulong entityID);

        /// <summary>
        /// Horizontal and vertical spacing are separate floats.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UILayoutGroupComponent_GetSpacingY(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetCellSize(ulong entityID, ref Vector2 value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetChildAlignment(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetChildForceExpandHeight(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetChildForceExpandWidth(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetControlChildHeight(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetControlChildWidth(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetGridColumns(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetLayoutType(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetPaddingBottom(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetPaddingLeft(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetPaddingRight(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetPaddingTop(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetSpacing(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UILayoutGroupComponent_SetSpacingY(ulong entityID, float value);

        /// <summary>
        /// The mask padding is four separate floats, one call per side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIRectMask2DComponent_GetPaddingBottom(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIRectMask2DComponent_GetPaddingLeft(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIRectMask2DComponent_GetPaddingRight(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIRectMask2DComponent_GetPaddingTop(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIRectMask2DComponent_SetPaddingBottom(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIRectMask2DComponent_SetPaddingLeft(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIRectMask2DComponent_SetPaddingRight(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIRectMask2DComponent_SetPaddingTop(ulong entityID, float value);

        /// <summary>
        /// Scrollbar size and value are two separate floats, each with a setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIScrollbarComponent_GetSize(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIScrollbarComponent_GetValue(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollbarComponent_SetSize(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollbarComponent_SetValue(ulong entityID, float value);

        /// <summary>
        /// Content and scrollbars are other entities referred to by ulong ID. The setters call that
        /// parameter targetID.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong UIScrollRectComponent_GetContent(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UIScrollRectComponent_GetHorizontal(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong UIScrollRectComponent_GetHorizontalScrollbar(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UIScrollRectComponent_GetScrollSensitivity(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UIScrollRectComponent_GetVertical(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern ulong UIScrollRectComponent_GetVerticalScrollbar(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollRectComponent_SetContent(ulong entityID, ulong targetID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollRectComponent_SetHorizontal(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollRectComponent_SetHorizontalScrollbar(ulong entityID, ulong targetID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollRectComponent_SetScrollSensitivity(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollRectComponent_SetVertical(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIScrollRectComponent_SetVerticalScrollbar(ulong entityID, ulong targetID);

        /// <summary>
        /// Min, max and value are set by separate calls, and nothing in these declarations orders
        /// or clamps them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UISliderComponent_GetMaxValue(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UISliderComponent_GetMinValue(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UISliderComponent_GetValue(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UISliderComponent_SetMaxValue(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UISliderComponent_SetMinValue(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UISliderComponent_SetValue(ulong entityID, float value);

        /// <summary>
        /// The UI text anchor is an int code, like the world text anchor.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern int UITextComponent_GetAnchor(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UITextComponent_GetColor(ulong entityID, out Color color);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UITextComponent_GetRichText(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern float UITextComponent_GetScaling(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern string UITextComponent_GetText(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UITextComponent_SetAnchor(ulong entityID, int value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UITextComponent_SetColor(ulong entityID, ref Color value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UITextComponent_SetRichText(ulong entityID, bool value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UITextComponent_SetScaling(ulong entityID, float value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UITextComponent_SetText(ulong entityID, string value);

        /// <summary>
        /// The toggle state is a single bool with a matching setter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern bool UIToggleComponent_GetIsOn(ulong entityID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        internal static extern void UIToggleComponent_SetIsOn(ulong entityID, bool value);

        /// <summary>
        /// The engine hands a script back as a GCHandle, which ResolveHandle turns into the object.
        /// </summary>
        internal static object Entity_GetScriptInstance(ulong entityID, string scriptTypeName)
            => ResolveHandle(Entity_GetScriptInstanceHandle(entityID, scriptTypeName));

        /// <summary>
        /// Used by Entity.SpawnAs. Like the script-instance lookup, it sends the full type name and
        /// resolves the returned GCHandle.
        /// </summary>
        internal static object Entity_SpawnAs(string scriptTypeName) => ResolveHandle(Entity_SpawnAsHandle(scriptTypeName));

        /// <summary>
        /// A zero handle gives null. Any other value has to be a live GCHandle, or FromIntPtr
        /// throws.
        /// </summary>
        private static object ResolveHandle(IntPtr handle)
        {
            // Zero is the engine's "none" answer, which Entity.As and Entity.SpawnAs pass on as
            // null.
            if (handle == IntPtr.Zero)
                return null;

            // FromIntPtr only rebuilds the GCHandle struct from the pointer and does not free it.
            // The handle stays owned by whoever allocated it.
            GCHandle gch = GCHandle.FromIntPtr(handle);
            // Target is returned as a plain object. Entity.As and Entity.SpawnAs cast it with as,
            // so an object of another type becomes null rather than throwing.
            return gch.Target;
        }
    }
}
