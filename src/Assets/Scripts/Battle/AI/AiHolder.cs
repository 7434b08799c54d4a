using System.Collections.Generic;

/// <summary>
/// Ai holder.
/// </summary>
public class AiHolder{
	/// <summary>
	/// Holds at most one ai per concrete type. Insertion order is also the execution priority.
	/// </summary>
	List<Ai> aiHolder;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AiHolder"/> class.
	/// </summary>
	public AiHolder(){
		aiHolder = new List<Ai>();
	}
	
	/// <summary>
	/// Adds the ai.
	/// </summary>
	/// <returns>
	/// true - successfully add
	/// false - failed to add
	/// </returns>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	/// <param name='role'>
	/// Role.
	/// </param>
	public bool AddAi<T>(Role role) where T : Ai, new(){
		// A second ai of the same type is refused, and the given role is left unused.
		Ai ai = GetAi<T>();
		
		if(ai != null){
			return false;
		}
		
		// Built through the parameterless constructor, so the Role setter below is what builds the
		// tree.
		ai = new T();
		
		ai.Role = role;
		aiHolder.Add(ai);
		return true;
	}
	
	/// <summary>
	/// Removes the ai.
	/// </summary>
	/// <returns>
	/// true - successfully remove
	/// false - failed to remove
	/// </returns>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public bool RemoveAi<T>() where T : Ai{
		Ai ai = GetAi<T>();
		
		if(ai == null){
			return false;
		}
		
		aiHolder.Remove(ai);
		return true;
	}
	
	/// <summary>
	/// Removes all ai.
	/// </summary>
	/// <returns>
	/// true - successfully remove
	/// false - failed to remove
	/// </returns>
	public bool RemoveAllAi(){
		aiHolder.Clear();
		return true;
	}
	
	/// <summary>
	/// Gets the ai.
	/// </summary>
	/// <returns>
	/// The ai.
	/// </returns>
	/// <typeparam name='T'>
	/// The 1st type parameter.
	/// </typeparam>
	public Ai GetAi<T>() where T : Ai{
		for(int i = 0; i < aiHolder.Count; i++){
			// Compares exact runtime type names, so an instance of a subclass of T is not found by
			// GetAi<T>.
			if(aiHolder[i].GetType().ToString() == typeof(T).ToString()){
				return aiHolder[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Execute each ai in the holder
	/// </summary>
	/// <returns>
	/// true - if one ai in the holder has been executed.
	/// false - no ai of the holder has been executed.
	/// </returns>
	public bool Execute(){
		// Stops at the first ai that succeeds; the remaining ones don't run in this call.
		for(int i = 0; i < aiHolder.Count; i++){
			if(aiHolder[i].Execute()){
				return true;
			}			
		}
		
		return false;
	}
}
