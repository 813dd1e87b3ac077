/*
 * Channel identifiers numbered from zero; Count comes last, so it equals 28, the number above it.
 */
using UnityEngine;

public enum Channels
{
	Q360,
	MI,
	M4399,
	MM,
	WDJ,
	M91,
	DuoKu,
	MyApp,
	UC,
	Uni,
	Tele,
	Oppo,
	Gionee,
	Dcn,
	Vivo,
	Anzhi,
	Zte,
	Sogou,
	MHA,
	Huawei,
	Kugou,
	XiaoLajiao,
	MBTV,
	MITV,
	TeleTV,
	UniTV,
	AliTV,
	CCTV,
	Count
}
