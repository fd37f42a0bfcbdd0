#!/usr/bin/env python3
"""Find the largest set of files under src that compile: build, drop files with errors (new files
first), repeat; --readd tries dropped files again in chunks. Run at the repo root. Writes OutOfBuild.props."""
import subprocess, re, sys, os
os.chdir(subprocess.check_output(['git','rev-parse','--show-toplevel'],text=True).strip())
files = sorted(subprocess.check_output(['git','ls-files','src/*.cs','src/**/*.cs'],text=True).split())
files = sorted(set(files))
first = set(re.sub(r'^0\d\d_[^/]+/src/', 'src/', f) for f in subprocess.check_output(['git','ls-tree','-r','--name-only','87b6c32'],text=True).split())
forced = set()
if os.path.exists(os.path.join('tools', 'forced_out.txt')):
    forced = set(l.strip() for l in open(os.path.join('tools', 'forced_out.txt')) if l.strip() and not l.startswith('#'))
# Twins: a file in a namespaced twin folder whose class also stands in a global file of the same
# name stays out (the global copy is the one the program's callers use).
base = 'src/'
twin_dirs = {'BattleScene','GachaScene','StageScene','EventCutinScene','GiftScene','LoginBonusPopupScene','DialogCutinScene','PubnubBB2','SettingsScene','StageDetailsPopupScene','StageAbilityPopupScene','ChangeNamePopupScene'}
for f in files:
    if f.startswith(base) and f[len(base):].split('/')[0] in twin_dirs and os.path.exists(base + os.path.basename(f)):
        forced.add(f)
out = set(forced)
if '--start-current' in sys.argv:
    out |= set(re.findall(r'Remove="([^"]+)"', open('OutOfBuild.props').read()))
def write(out):
    with open('OutOfBuild.props','w') as f:
        f.write('<Project>\n  <!-- Files of the first commit that are not (yet) in the build, in one place. Why: see README.md. -->\n  <ItemGroup>\n')
        for p in sorted(out):
            f.write(f'    <Compile Remove="{p}" />\n')
        f.write('  </ItemGroup>\n</Project>\n')
rx = re.compile(r'^(?:/work/main/)?(.+?\.cs)\(\d+,\d+\): error (CS\d+)')
def build(out):
    write(out)
    r = subprocess.run(['dotnet','build','Game.csproj','--no-restore','-v','q','-clp:NoSummary','-p:WarningLevel=0'],capture_output=True,text=True)
    bad = set()
    other = []
    for line in r.stdout.splitlines():
        m = rx.match(line.strip())
        if m:
            p = os.path.relpath(m.group(1)) if m.group(1).startswith('/') else m.group(1)
            bad.add(p)
        elif ' error ' in line:
            other.append(line)
    return r, {b for b in bad if b in files}, other
for it in range(40):
    r, bad, other = build(out)
    print(f'iter {it}: {len(files)-len(out)} in, {len(bad)} failing, rc={r.returncode}', flush=True)
    if not bad:
        if r.returncode != 0:
            print('\n'.join(other[:20]))
        break
    # A failing new file (not of the first commit) can make its users fail too: drop new files
    # first, then look again.
    new_bad = {b for b in bad if b not in first}
    out |= new_bad or bad
# Re-add pass: a file dropped because of errors that came from files dropped later is tried again,
# twenty at a time; what builds clean with its chunk stays in.
if '--readd' in sys.argv:
    progress = True
    while progress:
        progress = False
        cands = sorted(out - forced)
        for i in range(0, len(cands), 20):
            chunk = set(cands[i:i+20])
            r, bad, other = build(out - chunk)
            good = chunk - bad
            if good and not (bad - chunk) and (r.returncode == 0 or bad):
                r2, bad2, _ = build(out - good)
                if r2.returncode == 0:
                    out -= good
                    progress = True
                    print(f're-added {len(good)}', flush=True)
    write(out)
print('in build:', len(files)-len(out))
