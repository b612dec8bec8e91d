/*
 * Event identifiers; the only member, kevent_null, is zero.
 */
using LitEngine;

public enum EventDefine
{
    kevent_null = 0,
}
