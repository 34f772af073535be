#!/usr/bin/env python3
# Packs every Resources/Data/<Name>.tsv into Resources/Data/<Name>.bytes in the layout the
# DataManager table readers take: int32 row count, then per row little-endian int32 for `int`
# columns, int16 byte count + UTF-8 for `str` columns, and int32 thousandths for `milli` columns
# (1.5 -> 1500). The header line names each column as name:type; `\n` in a str cell is a newline.
import glob, os, struct, sys

root = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'Resources', 'Data')
for path in sorted(glob.glob(os.path.join(root, '*.tsv'))):
	with open(path, encoding='utf-8') as f:
		lines = [l.rstrip('\r\n') for l in f if l.strip()]
	types = [c.split(':')[1] for c in lines[0].split('\t')]
	out = [struct.pack('<i', len(lines) - 1)]
	for n, line in enumerate(lines[1:], 2):
		cells = line.split('\t')
		if len(cells) != len(types):
			sys.exit('%s:%d: %d cells, header has %d' % (path, n, len(cells), len(types)))
		for t, c in zip(types, cells):
			if t == 'int':
				out.append(struct.pack('<i', int(c)))
			elif t == 'milli':
				out.append(struct.pack('<i', round(float(c) * 1000)))
			else:
				b = c.replace('\\n', '\n').encode('utf-8')
				out.append(struct.pack('<h', len(b)) + b)
	with open(path[:-4] + '.bytes', 'wb') as f:
		f.write(b''.join(out))
	print('%s: %d rows' % (os.path.basename(path)[:-4], len(lines) - 1))
