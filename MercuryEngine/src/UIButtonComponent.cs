/*
 * Registers and clears click listeners on a UI button. Each listener names a target entity and a
 * method, optionally with one typed argument. The typed AddListener overloads all go through
 * AddWithArg, which sends every argument slot plus a UIValueType tag that tells the engine which
 * slot holds the value.
 */
namespace MercuryEngine
{
	public class UIButtonComponent : Component
	{
		public int ListenerCount => InternalCalls.UIButtonComponent_GetListenerCount(Entity.ID);

		/// <summary>
		/// A null target is sent as entity ID 0.
		/// </summary>
		public void AddListener(Entity target, string method) => InternalCalls.UIButtonComponent_AddListener(Entity.ID, target != null ? target.ID : 0UL, method);

		public void AddListener(Entity target, string method, int arg) =>
			AddWithArg(target, method, (int)UIValueType.Int, arg, 0f, null, 0);
		public void AddListener(Entity target, string method, float arg) =>
			AddWithArg(target, method, (int)UIValueType.Float, 0, arg, null, 0);
		public void AddListener(Entity target, string method, string arg) =>
			AddWithArg(target, method, (int)UIValueType.String, 0, 0f, arg, 0);
		/// <summary>
		/// Bools travel in the int slot as 1 or 0.
		/// </summary>
		public void AddListener(Entity target, string method, bool arg) =>
			AddWithArg(target, method, (int)UIValueType.Bool, arg ? 1 : 0, 0f, null, 0);
		public void AddListener(Entity target, string method, Entity arg) =>
			AddWithArg(target, method, (int)UIValueType.Entity, 0, 0f, null, arg != null ? arg.ID : 0UL);

		private void AddWithArg(Entity target, string method, int argType, int i, float f, string s, ulong entity) =>
			InternalCalls.UIButtonComponent_AddListenerWithArg(Entity.ID, target != null ? target.ID : 0UL, method, argType, i, f, s, entity);

		public void ClearListeners() => InternalCalls.UIButtonComponent_ClearListeners(Entity.ID);
	}
}
