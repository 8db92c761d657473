/*
 * Declares parameterless delegate types: one returning int and three returning void.
 */
using System;
using FuseMisc;



/// <summary>
/// Delegate declarations.
/// </summary>
public delegate int 								Delegate_int_void();
public delegate void 								Delegate_void_void();
public delegate void 								KitScrollList_DelegateOnCLick();

public delegate void 								KitTimedStatesDelegateEnd();
