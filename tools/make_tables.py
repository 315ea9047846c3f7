#!/usr/bin/env python3
"""Writes the data tables that ship with the game (src/Resources/system/dataTable/*.bytes) in the
binary struct format that CdataStruct reads: a 32-byte header ("struct" tag, row count, row size,
param count, param and data addresses), fixed-size rows, then the zero-terminated UTF-8 strings
that rows point at by absolute offset. Field offsets follow each ZDS_T*.Parse.
Run: python3 tools/make_tables.py"""
import os, struct

OUT = os.path.join(os.path.dirname(__file__), "..", "src", "Resources", "system", "dataTable")

def table(size, fields, rows):
	"""fields: name -> (offset, kind) with kind i (int32) or s (string offset)."""
	head, data, strs = 32, bytearray(), bytearray()
	for row in rows:
		rec = bytearray(size)
		for name, value in row.items():
			off, kind = fields[name]
			if kind == "s":
				struct.pack_into("<i", rec, off, head + size * len(rows) + len(strs))
				strs += value.encode("utf-8") + b"\0"
			else:
				struct.pack_into("<i", rec, off, value)
		data += rec
	header = struct.pack("<8sfBBBBIHHII", b"struct", 1.0, 0, 4, 0, 0, len(rows), size, 0, head, head)
	return header + data + strs

FLOW = {"scene": (40, "s"), "flowID": (64, "i"), "prevFlow": (76, "i")}
# eFlowList value -> (the flow class that its scene holds, prevFlow)
FLOWS = {
	1: ("Ctitle", 0), 2: ("Cdebug", 1), 3: ("Cselect", 5), 4: ("Cresult", 6), 5: ("Cgate", 27), 6: ("Chome", 0),
	7: ("CmixResult", 37), 8: ("CmixResult", 37), 9: ("CeventSelect", 6), 10: ("Cevent", 9), 11: ("Cgame", 0),
	12: ("Cgacha", 6), 13: ("CtrainingSelect", 37), 14: ("CgodBoxFlow", 6), 15: ("CdeckEdit", 6),
	16: ("CeventResult", 9), 17: ("ChelperSelect", 3), 18: ("Cdownload", 0), 19: ("CcharaBoxFlow", 6),
	20: ("CinputPlayer", 0), 21: ("CloadGame", 0), 22: ("CmultiSelect", 27), 23: ("CmultiRoom", 22),
	24: ("CviewerEnemy", 0), 25: ("CgachaAnim", 12), 26: ("CgachaResult", 12), 27: ("CikesuTop", 6),
	28: ("CikesuConfirm", 29), 29: ("CitemSelect", 17), 30: ("Csplash", 0), 31: ("CtitleMovie", 0),
	32: ("CtitleCheck", 0), 33: ("CeventApology", 6), 34: ("Chome", 6), 35: ("CcharaRoom", 6), 36: ("Cshop", 6),
	37: ("CtrainingTop", 6), 38: ("CtrainingStrong", 37), 39: ("CtrainingEvolve", 37), 40: ("CtrainingLimit", 37),
	41: ("CtrainingSkill", 37), 42: ("CtrainingVirtue", 37), 43: ("CtrainingOffering", 37), 44: ("Cfriends", 47),
	45: ("CloginBonus", 6), 46: ("CplayerProfile", 47), 47: ("ChomeMenu", 6), 48: ("CcodePublish", 47),
	49: ("CgachaList", 12), 50: ("Coption", 47), 51: ("CitemMenu", 47), 52: ("CitemBoxFlow", 47),
	53: ("CbookBox", 47), 54: ("CfirstSelect", 0), 55: ("CinitLoad", 0), 56: ("CresultReq", 0), 57: ("CikesuEvent", 27),
}

TABLES = {
	"constant": table(236, {}, [{}]),
	"path": table(8, {}, []),
	"file": table(32, {}, []),
	"flow": table(88, FLOW, [{"flowID": k, "scene": s, "prevFlow": p} for k, (s, p) in FLOWS.items()]),
	"sound": table(20, {}, []),
	"eventSound": table(20, {}, []),
	"tutorial": table(152, {}, []),
	"localText": table(8, {}, []),
	"movie": table(12, {}, []),
	"enemy": table(92, {}, []),
	"localErrCode": table(12, {}, []),
}

if __name__ == "__main__":
	os.makedirs(OUT, exist_ok=True)
	for name, data in TABLES.items():
		with open(os.path.join(OUT, name + ".bytes"), "wb") as f:
			f.write(data)
	print("wrote", len(TABLES), "tables to", os.path.normpath(OUT))
