/*
 * Computes the value lazily on the first read and reuses it until Update marks it stale. Because
 * valid starts false, the first read always calls the calculator, so the initial value is never
 * returned.
 */
using UnityEngine;

internal class UpdateCachedValue<T> {

	public delegate T Calculator();
	
	Calculator calculate;
	bool valid;
	T value;

	public UpdateCachedValue(T initialValue, Calculator calculate)
	{
		this.value = initialValue;
		this.calculate = calculate;
	}

	public T Value
	{
		get {
			if (valid)
				return value;
			value = calculate();
			valid = true;
			return value;
		}
	}
	
	public void Update()
	{
		valid = false;
	}

}
