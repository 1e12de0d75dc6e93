/*
 * Checks that Module1's invoke helpers call a delegate passed as a raw function pointer, with the
 * sound flag carried through unchanged. It also checks that exceptions thrown by the delegate do
 * not escape to the test.
 */
using System;
using System.Runtime.InteropServices;
using RENRELOR;
using VelteDor;
using Xunit;

public class CallbackTests
{
    [Fact]
    public void NativeCallbacksReachTheHandlerAndSwallowItsExceptions()
    {
        bool? flag = null;
        SoundBeginEnd sound = isBeginning => flag = isBeginning;
        int decodes = 0;
        StartDecodeCallback decode = () => decodes++;
        SoundBeginEnd throwingSound = isBeginning => throw new InvalidOperationException();
        StartDecodeCallback throwingDecode = () => throw new InvalidOperationException();

        Module1.InvokeSoundCallback(Marshal.GetFunctionPointerForDelegate(sound).ToInt64(), true);
        Assert.True(flag);
        Module1.InvokeSoundCallback(Marshal.GetFunctionPointerForDelegate(sound).ToInt64(), false);
        Assert.False(flag);
        Module1.InvokeStartDecodeCallback(Marshal.GetFunctionPointerForDelegate(decode).ToInt64());
        Assert.Equal(1, decodes);

        // These delegates throw, and the test fails if either exception propagates out of an
        // invoke helper.
        Module1.InvokeSoundCallback(Marshal.GetFunctionPointerForDelegate(throwingSound).ToInt64(), true);
        Module1.InvokeStartDecodeCallback(Marshal.GetFunctionPointerForDelegate(throwingDecode).ToInt64());
        // GetFunctionPointerForDelegate does not keep a delegate alive, so each one is held
        // reachable until every native call is done.
        GC.KeepAlive(sound);
        GC.KeepAlive(decode);
        GC.KeepAlive(throwingSound);
        GC.KeepAlive(throwingDecode);
    }
}
